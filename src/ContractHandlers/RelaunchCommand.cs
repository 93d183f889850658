/*
 * Restarts the add-in's feature by running DisableCommand and then EnableCommand in order. It
 * returns one event Response that carries a combined error code and an empty payload, without
 * setting ErrorDesc.
 */
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using System;

namespace BatteryWidgetAddin.ContractHandlers
{
    /// <summary>
    /// Relaunch Command processor
    /// </summary>
    public class RelaunchCommand
    {
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            int errorCode = -1;
            try
            {
                Logger.Info("Relaunch command received.");
                // Enable still runs when Disable returns a nonzero code; only an exception skips
                // it.
                int disableErrorCode = DisableCommand.Handle(string.Empty, null).ErrorCode;
                int enableErrorCode = EnableCommand.Handle(string.Empty, null).ErrorCode;
                // The disable code takes precedence: disable 2 and enable 0 give 2, while disable
                // 0 and enable 3 give 3.
                errorCode = disableErrorCode != 0 ? disableErrorCode : enableErrorCode;
            }
            catch (Exception ex)
            {
                // If Disable throws, Enable is skipped, and the response reports ErrorCode -1.
                Logger.Error("Exception while handling relaunch command. ErrMsg: " + ex.Message);
            }

            return new Response()
            {
                ErrorCode = errorCode,
                Type = ResponseType.Event,
                Payload = string.Empty
            };
        }
    }
}
