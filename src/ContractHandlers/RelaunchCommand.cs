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
        /// <summary>
        /// Restarts the widget by disabling it, then enabling it. Disable must run first so the
        /// widget starts fresh.
        /// </summary>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            try
            {
                Logger.Info("Relaunch command received.");
                DisableCommand.Handle(string.Empty, null);
                EnableCommand.Handle(string.Empty, null);
            }
            catch (Exception ex)
            {
                // If Disable throws, Enable is skipped. The response is still ErrorCode 0 either
                // way.
                Logger.Error("Exception while handling relaunch command. ErrMsg: " + ex.Message);
            }

            return new Response()
            {
                ErrorCode = 0,
                Type = ResponseType.Event,
                Payload = string.Empty
            };
        }
    }
}
