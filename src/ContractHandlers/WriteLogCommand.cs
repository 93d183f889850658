/*
 * Lets the widget write into this service's log. The payload is a JSON WidgetLogPayload whose Type
 * picks the logger level and whose Message is logged with a fixed prefix. On success the response
 * has an empty payload. A deserialization or logging exception gives ErrorCode -1 and an
 * ExceptionResponse payload.
 */
using BatteryWidgetAddin.PayloadTypes;
using BatteryWidgetAddin.PayloadTypes.Response;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using Newtonsoft.Json;
using System;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class WriteLogCommand
    {
        /// <summary>
        /// This prefix is prepended to each forwarded message so that lines written by the widget
        /// can be told apart in the log.
        /// </summary>
        private static readonly string Prefix = "[BatteryWidgetLog]: ";

        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Response rsp = new Response()
            {
                Payload = string.Empty,
                Type = ResponseType.Event
            };

            try
            {
                // A payload of "null" deserializes to null, and reading Type below then throws,
                // which the catch reports as a failure.
                WidgetLogPayload payloadObject = JsonConvert.DeserializeObject<WidgetLogPayload>(payload);

                // Matching is case-sensitive. A Type such as "info", or a null Type, falls to
                // default, logs nothing, and still returns the non-error response.
                switch (payloadObject.Type)
                {
                    case "Trace":
                        Logger.Trace(Prefix + payloadObject.Message);
                        break;
                    case "Debug":
                        Logger.Debug(Prefix + payloadObject.Message);
                        break;
                    case "Info":
                        Logger.Info(Prefix + payloadObject.Message);
                        break;
                    case "Warn":
                        Logger.Warn(Prefix + payloadObject.Message);
                        break;
                    case "Fatal":
                        Logger.Fatal(Prefix + payloadObject.Message);
                        break;
                    case "Error":
                        Logger.Error(Prefix + payloadObject.Message);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionResponse respPayload = new ExceptionResponse()
                {
                    Message = ex.Message
                };
                rsp.Payload = respPayload.ToJson();
                rsp.ErrorCode = -1;
                rsp.ErrorDesc = "Failed";
                Logger.Error("[Handle] write battery widget log failed error: " + ex.Message);
            }

            return rsp;
        }
    }
}
