/*
 * Reports capability as a JSON CapabilityResponse with two fields instead of a bare boolean.
 * Plugin presence alone decides IsAvailable. The driver and service checks only choose
 * SupportMode, so a machine failing them still counts as available.
 */
using System;

using BatteryWidgetAddin.PayloadTypes;
using BatteryWidgetAddin.PayloadTypes.Response;
using BatteryWidgetAddin.Util;

using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class GetBatteryWidgetCapabilityExCommand
    {
        /// <summary>
        /// Get the battery widget capability and support mode.
        /// </summary>
        /// <param name="payload"></param>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] GetBatteryWidgetCapabilityEx Command Handle begin.");
            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Sync;

            try
            {
                // The constructor defaults are IsAvailable false and SupportMode -1. When the
                // plugin is missing these are serialized unchanged, so SupportMode -1 always pairs
                // with IsAvailable false.
                CapabilityResponse response = new CapabilityResponse();

                response.IsAvailable = CapabilityCheck.IsIdeaNoteBookPluginOK();

                if(response.IsAvailable)
                {
                    // Example: the plugin is present and the EM device opens, but the ITS registry
                    // version is below the minimum, giving SupportMode 1. With all three checks
                    // passing it is 0.
                    if (CapabilityCheck.IsEMDriverOK()
                        && CapabilityCheck.IsITSDriverVersionOK()
                        && CapabilityCheck.IsITSServerOK())
                    {
                        response.SupportMode = 0;
                    }
                    else
                    {
                        response.SupportMode = 1;
                    }
                }
                
                // The JSON is built on success only; on an exception the payload is replaced by
                // the exception JSON instead.
                rsp.Payload = response.ToJson();
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";
                Logger.Info("[Handle] GetBatteryWidgetCapabilityEx Command Handle Success.");
            }

            catch (Exception ex)
            {
                ExceptionResponse exceptionResponse = new ExceptionResponse() { Message = ex.Message };
                rsp.Payload = exceptionResponse.ToJson();
                rsp.ErrorCode = -1;
                rsp.ErrorDesc = "Failed";
                Logger.Error("[Handle] GetBatteryWidgetCapabilityEx Command failed error: " + ex.Message);
            }

            return rsp;
        }


    }
}
