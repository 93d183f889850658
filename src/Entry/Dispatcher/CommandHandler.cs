using Evritra.VantageService.Utilities.Contract;
using System;

namespace BatteryWidgetAddin.Entry.Dispatcher
{
    /// <summary>
    /// Delegate for command handler.
    /// </summary>
    /// <param name="payload">Payload.</param>
    /// <param name="progressCallback">Callback function.</param>
    /// <returns>Response.</returns>
    public delegate Response CommandHandler(string payload, Action<Response> progressCallback = null);
}
