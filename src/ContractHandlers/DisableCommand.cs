/*
 * Turns off the battery widget host by stopping any running host copy in the caller's session and
 * removing its per-user startup entry. The outcome is reported as a synchronous Response.
 * ErrorCode 0 with "Succeed" means the startup entry was removed or was already absent. ErrorCode
 * -1 covers a registry failure or an exception, and for an exception the payload carries the
 * message as JSON.
 */
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using BatteryWidgetAddin.PayloadTypes;
using BatteryWidgetAddin.PayloadTypes.Response;
using System;
using BatteryWidgetAddin.Util;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class DisableCommand
    {
        /// <summary>
        /// Handle Disable
        /// </summary>
        /// <param name="payload"></param>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] Disable Command Handle begin.");
            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Sync;

            try
            {
                // The optional callback gets one Progress response with payload "received" before
                // any work starts, so the caller learns the request arrived before the slower
                // steps run.
                if (null != progressCallback)
                {
                    Response pRsp = new Response() { Type = ResponseType.Progress };
                    pRsp.Payload = "received";
                    progressCallback(pRsp);
                }

                String strHostPath = PathUtil.GetWidgetHostExePath();
                // KillProcessByName returns nothing and only logs its own failures, so a host that
                // could not be stopped does not change the result; only the registry step below
                // decides it.
                ProcessUtil.KillProcessByName(PathUtil.GetHostName(), strHostPath);

                bool bRet = RegUtil.DelStartupItem(PathUtil.GetHostName());
                if (!bRet)
                {
                    Logger.Error("[Handle]DelStartupItem failed.");
                    rsp.ErrorCode = -1;
                    rsp.ErrorDesc = "Failed,Del reg failed.";
                    return rsp;
                }

                Logger.Info("[Handle] Disable Command Handle success.");
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";
            }

            catch (Exception ex)
            {
                // Exception details go into the payload as JSON, so the payload is a plain empty
                // string only on the non-exception paths.
                ExceptionResponse exceptionResponse = new ExceptionResponse() { Message = ex.Message };
                rsp.Payload = exceptionResponse.ToJson();
                rsp.ErrorCode = -1;
                rsp.ErrorDesc = "Failed";
                Logger.Error("[Handle] Disable Command failed error: " + ex.Message);

            }

            return rsp;
        }
    }
}
