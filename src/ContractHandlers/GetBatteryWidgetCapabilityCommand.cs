/*
 * Answers whether the battery widget can run on this machine, as a plain "true" or "false" payload
 * rather than JSON. A check that throws turns into ErrorCode -1 with a JSON exception payload, so
 * a caller must test ErrorCode before reading the payload as a boolean.
 */
using System;
using System.Resources;

using BatteryWidgetAddin.PayloadTypes;
using BatteryWidgetAddin.PayloadTypes.Response;
using BatteryWidgetAddin.Util;

using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class GetBatteryWidgetCapabilityCommand
    {
        /// <summary>
        /// Get the battery widget capability.
        /// </summary>
        /// <param name="payload"></param>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] GetBatteryWidgetCapability Command Handle begin.");
            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Sync;

            try
            {
                // All four checks must pass. && stops at the first false, so when IsEMDriverOK
                // returns false, the registry, service and plugin-file checks never run and cannot
                // throw or log.
                bool bRet = CapabilityCheck.IsEMDriverOK()
                            && CapabilityCheck.IsITSDriverVersionOK()
                            && CapabilityCheck.IsITSServerOK()
                            && CapabilityCheck.IsIdeaNoteBookPluginOK();
                //Set payload.
                rsp.Payload = bRet ? "true" : "false";
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";
                Logger.Info("[Handle] GetBatteryWidgetCapability Command Handle Success.");
            }

            catch (Exception ex)
            {
                ExceptionResponse exceptionResponse = new ExceptionResponse() { Message = ex.Message };
                rsp.Payload = exceptionResponse.ToJson();
                rsp.ErrorCode = -1;
                rsp.ErrorDesc = "Failed";
                Logger.Error("[Handle] GetBatteryWidgetCapability  Command failed error: " + ex.Message);
            }

            return rsp;
        }


    }
}
