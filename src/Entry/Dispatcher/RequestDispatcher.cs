/*
 * Routes each request to a handler through a two-level lookup, first by contract name and then by
 * command name. The map is built once when the class initializes and is only read afterwards. An
 * unknown contract or command gets a NotFound error response rather than an exception.
 */
using System;
using System.Collections.Generic;

using BatteryWidgetAddin.ContractHandlers;

using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;

namespace BatteryWidgetAddin.Entry.Dispatcher
{
    public static class RequestDispatcher
    {
        /// <summary>
        /// Keys use the default string comparer, which is ordinal and case-sensitive, so "enable"
        /// or "BATTERYWIDGET" do not match. Each value is a static Handle method taking the payload
        /// string and an optional progress callback.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, CommandHandler>> ContractHandlerMap =
            new Dictionary<string, Dictionary<string, CommandHandler>>
            {
                {
                    "BatteryWidget", new Dictionary<string, CommandHandler>
                    {
                        {"Enable", EnableCommand.Handle},
                        {"Disable", DisableCommand.Handle},
                        {"Get-SystemPowerStatus", GetSystemPowerStatusCommand.Handle},
                        {"Get-BatteryWidgetStatus", GetBatteryWidgetStatusCommand.Handle},
                        {"Launch-VantageBatteryDetailInfo", LaunchVantageBatteryDetailInfoCommand.Handle},
                        {"Get-BatteryWidgetCapability", GetBatteryWidgetCapabilityCommand.Handle},
                        {"Get-BatteryWidgetCapabilityEx", GetBatteryWidgetCapabilityExCommand.Handle},
                        {"Get-VantageProtocol", GetVantageProtocolCommand.Handle},
                        {"Write-Log", WriteLogCommand.Handle},
                        { "Relaunch", RelaunchCommand.Handle }
                    }
                },
            };

        public static Response HandleRequest(Request req, Action<Response> progressCallback = null)
        {
            try
            {

                // Both keys are checked before indexing, so an unknown command never raises
                // KeyNotFoundException.
                if (ContractHandlerMap.ContainsKey(req.Contract) &&
                    ContractHandlerMap[req.Contract].ContainsKey(req.Command))
                {
                    // The handler's Response is returned as is; the payload string is passed
                    // through without being parsed here.
                    return ContractHandlerMap[req.Contract][req.Command](req.Payload, progressCallback);
                }

                // Example: Contract "BatteryWidget" with Command "Status" gives ErrorDesc
                // "BatteryWidget-Status is not supported" and the NotFound code.
                return new Response
                {
                    ErrorDesc = req.Contract + "-" + req.Command + " is not supported",
                    ErrorCode = (int)HttpErrorCode.NotFound,
                    Type = ResponseType.Sync
                };
            }
            catch (Exception ex)
            {
                // Reached when the lookup itself throws. For example, a null Contract or Command
                // makes ContainsKey throw ArgumentNullException. The exception's HResult becomes
                // the error code.
                return new Response
                {
                    ErrorCode = ex.HResult,
                    ErrorDesc = ex.Message
                };
            }
        }
    }
}
