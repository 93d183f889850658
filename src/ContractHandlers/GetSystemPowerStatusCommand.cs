using BatteryWidgetAddin.PayloadTypes.Response;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using System;
using Windows.System.Power;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class GetSystemPowerStatusCommand
    {
        /// <summary>
        /// Reports charge, battery state and remaining discharge time as JSON; payload and callback
        /// are ignored. Any failure yields ErrorCode -1 with the exception message as payload.
        /// </summary>
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] GetSystemPowerStatus Command Handle begin.");

            Response command = new Response();
            command.Payload = string.Empty;
            command.Type = ResponseType.Event;

            try
            {
                // BatteryFlag is the BatteryStatus enum value cast to a byte. RemainingTime is
                // fractional minutes, so 90 seconds becomes 1.5.
                GetSysPowerStatusResponse respPayload = new GetSysPowerStatusResponse()
                {
                    BatteryFlag = (byte)PowerManager.BatteryStatus,
                    Percentage = PowerManager.RemainingChargePercent,
                    RemainingTime = PowerManager.RemainingDischargeTime.TotalMinutes
                };

                command.Payload = respPayload.ToJson();
                command.ErrorCode = 0;
                command.ErrorDesc = "Succeed";

                Logger.Info("[Handle] GetSystemPowerStatus Command Handle Success.");
            }
            catch (Exception ex)
            {
                ExceptionResponse respPayload = new ExceptionResponse()
                {
                    Message = ex.Message
                };

                command.Payload = respPayload.ToJson();
                command.ErrorCode = -1;
                command.ErrorDesc = "Failed";

                Logger.Error("[Handle] GetSystemPowerStatusCommand failed error: " + ex.Message);
            }

            return command;
        }
    }
}
