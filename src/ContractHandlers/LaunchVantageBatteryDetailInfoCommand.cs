/*
 * Launches the companion app at a page chosen by the payload, or opens its Store page when the
 * package is not installed for the current user. It builds the same URIs as
 * GetVantageProtocolCommand, but an unknown payload yields an empty command that is rejected, and
 * the URI is started through ProcessUtil.StartProcessByProtocol. ErrorCode is 0 only after a
 * successful launch. An empty command, a launch failure or an exception each give -1, and only the
 * exception path fills the payload.
 */
using BatteryWidgetAddin.PayloadTypes.Response;
using BatteryWidgetAddin.Util;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.LogUtil;
using System;
using System.Linq;
using Windows.Management.Deployment;

namespace BatteryWidgetAddin.ContractHandlers
{
    public class LaunchVantageBatteryDetailInfoCommand
    {
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Logger.Info("[Handle] Launch VantageWidget Command Handle begin.");

            Response rsp = new Response();
            rsp.Payload = string.Empty;
            rsp.Type = ResponseType.Event;

            try
            {
                PackageManager packagesManager = new PackageManager();
                // Any match for this package family name under the current user counts as
                // installed.
                bool vantageExist = packagesManager.FindPackagesForUser(string.Empty, "E046963F.EvritraCompanion_k1h2ywk1493x8").Any();

                string strCommand;
                if (vantageExist)
                {
                    switch (payload)
                    {
                        case "BatteryDetail":
                            {
                                // Each call formats a fresh random integer into the query, so two
                                // BatteryDetail requests usually produce different URIs.
                                strCommand = string.Format("evritra-vantage3:device-settings?batterydetail={0:D}", new Random().Next());
                                break;
                            }
                        case "Power":
                        case "BatteryHealth":
                        case "BatteryWaranty":
                            {
                                strCommand = "evritra-vantage3:power";
                                break;
                            }
                        default:
                            {
                                // The empty string is the marker checked below, so it is never
                                // passed to the launcher.
                                strCommand = string.Empty;
                                break;
                            }
                    }
                }
                else
                {
                    strCommand = "ms-windows-store://pdp/?ProductId=9WZDNCRFJ4MV";
                }

                if (strCommand == string.Empty)
                {
                    Logger.Error("[Handle] GetBatteryWidgetStatus  Command is empty");
                    rsp.ErrorCode = -1;
                    rsp.ErrorDesc = "Command is empty";
                    return rsp;
                }

                // A false return from the launcher ends with ErrorCode -1 and an empty payload,
                // not an ExceptionResponse.
                if (!ProcessUtil.StartProcessByProtocol(strCommand))
                {
                    Logger.Error("[Handle] GetBatteryWidgetStatus  Command failed");
                    rsp.ErrorCode = -1;
                    rsp.ErrorDesc = "Failed";
                    return rsp;
                }
                rsp.ErrorCode = 0;
                rsp.ErrorDesc = "Succeed";

                Logger.Info("[Handle] Launch VantageWidget Command Handle Success.");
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

                Logger.Error("[Handle] Launch VantageWidget failed error: " + ex.Message);
            }

            return rsp;
        }
    }
}
