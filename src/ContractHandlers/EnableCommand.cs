/*
 * Turns on the battery widget host. It launches the host executable from the folder beside this
 * add-in, then records it as a per-user startup entry so it comes back at logon. If either step
 * fails, the handler stops with ErrorCode -1 and a step-specific ErrorDesc. An exception yields -1
 * with the message serialized into the payload, and the progress callback is never invoked.
 */
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using BatteryWidgetAddin.PayloadTypes;
using BatteryWidgetAddin.PayloadTypes.Response;
using System;
using BatteryWidgetAddin.Util;


namespace BatteryWidgetAddin.ContractHandlers
{
    public class EnableCommand
    {
        /// <summary>
        /// Handle Enable
        /// </summary>
        /// <param name="payload"></param>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] Enable Command Handle begin.");
            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Sync;

            try
            {
                String strHostDir = PathUtil.GetWidgetHostDir();
                String strHostPath = PathUtil.GetWidgetHostExePath();
                // Launching comes first, so if the host cannot be started (bad path, missing
                // folder or file, failed trust check, or Start failure) no startup entry is
                // written. The argument string matches the one the logon handler passes.
                if (!ProcessUtil.StartProcess(strHostDir, strHostPath, "-StartByContractBatteryWidgetEnable"))
                {
                    Logger.Error("[Handle] StartProcess failed.");
                    rsp.ErrorCode = -1;
                    rsp.ErrorDesc = "Failed,Start process failed.";
                    return rsp;
                }

                // This is reached only after a successful launch, so a registry failure here
                // returns -1 while the newly started host keeps running.
                bool bRet = RegUtil.AddStartupItem(PathUtil.GetHostName(), strHostPath);
                if (!bRet)
                {
                    Logger.Error("[Handle] AddStartupItem failed.");
                    rsp.ErrorCode = -1;
                    rsp.ErrorDesc = "Failed,Reg failed.";
                    return rsp;
                }

                Logger.Info("[Handle] Enable Command Handle success.");
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";
            }

            catch (Exception ex)
            {
                ExceptionResponse exceptionResponse = new ExceptionResponse() { Message = ex.Message };
                rsp.Payload = exceptionResponse.ToJson();
                rsp.ErrorCode = -1;
                rsp.ErrorDesc = "Failed";
                Logger.Error("[Handle] Enable Command Handle failed error: " + ex.Message);

            }

            return rsp;
        }
    }
}
