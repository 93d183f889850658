/*
 * Reads the current battery state from the Windows PowerManager API and returns it in an event
 * Response as a JSON payload. A successful read gives ErrorCode 0. If any read or the
 * serialization throws, the response gets ErrorCode -1 and an ExceptionResponse payload instead.
 */
using BatteryWidgetAddin.PayloadTypes.Response;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using System;
using Windows.System.Power;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class GetSystemPowerStatusCommand
    {
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] GetSystemPowerStatus Command Handle begin.");

            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Event;

            try
            {
                // BatteryFlag is the numeric value of the BatteryStatus enum narrowed to a byte.
                // RemainingTime is the discharge TimeSpan in fractional minutes, so 90 seconds
                // becomes 1.5.
                GetSysPowerStatusResponse respPayload = new GetSysPowerStatusResponse()
                {
                    BatteryFlag = (byte)PowerManager.BatteryStatus,
                    Percentage = PowerManager.RemainingChargePercent,
                    RemainingTime = PowerManager.RemainingDischargeTime.TotalMinutes
                };

                rsp.Payload = respPayload.ToJson();
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";

                Logger.Info("[Handle] GetSystemPowerStatus Command Handle Success.");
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

                Logger.Error("[Handle] GetSystemPowerStatusCommand failed error: " + ex.Message);
            }

            return rsp;
        }
    }
}
