/*
 * Reports whether the battery widget host process is running. It resolves the host executable path
 * and name through PathUtil, asks ProcessUtil for a status code, and wraps the result in an event
 * Response as a JSON payload. The raw status code is passed through as ErrorCode, so callers
 * receive both the flag and the code.
 */
using BatteryWidgetAddin.PayloadTypes.Response;
using BatteryWidgetAddin.Util;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using System;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class GetBatteryWidgetStatusCommand
    {
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] GetBatteryWidgetStatus Command Handle begin.");

            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Event;

            try
            {
                string strHostPath = PathUtil.GetWidgetHostExePath();
                int ret = ProcessUtil.GetProcessStatusByName(PathUtil.GetHostName(), strHostPath);

                // Only a status of 0 counts as running. Any other value, for example 1, gives
                // IsRunning "false" with ErrorCode 1 and ErrorDesc "Succeed".
                GetBatteryWidgetHostStatusResponse respPayload = new GetBatteryWidgetHostStatusResponse()
                {
                    IsRunning = (ret == 0) ? "true" : "false"
                };

                rsp.Payload = respPayload.ToJson();
                rsp.ErrorCode = ret;

                // For -1 the JSON payload with IsRunning "false" is still returned; only ErrorDesc
                // and the log level differ.
                if (ret == -1)
                {
                    Logger.Error("[Handle] GetBatteryWidgetStatus  Command failed");
                    rsp.ErrorDesc = "Failed";
                    return rsp;
                }

                rsp.ErrorDesc = "Succeed";

                Logger.Info("[Handle] GetBatteryWidgetStatus Command Handle Success.");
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

                Logger.Error("[Handle] GetBatteryWidgetStatus  Command failed error: " + ex.Message);
            }

            return rsp;
        }
    }
}
