/*
 * Chooses a protocol URI and returns it as the payload for the caller to open, without launching
 * anything. If the companion package is installed for the current user, the payload selects a deep
 * link; otherwise a Microsoft Store product page URI is returned. ErrorCode is always 0 and
 * ErrorDesc "Succeed", even when the package query throws.
 */
using Evritra.VantageService.Utilities.Contract;
using System;
using System.Linq;
using Evritra.VantageService.Utilities.LogUtil;
using Windows.Management.Deployment;
using Response = Evritra.VantageService.Utilities.Contract.Response;

namespace BatteryWidgetAddin.ContractHandlers
{
    /// <summary>
    /// GetVantageProtocol Command processor
    /// </summary>
    public class GetVantageProtocolCommand
    {
        public static Response Handle(string payload, Action<Response> progressCallback = null)
        {
            Response rsp = new Response()
            {
                Type = ResponseType.Event
            };
            // This default result is kept for unrecognized payloads and for any exception thrown
            // before a later assignment.
            string strCommand = "evritra-vantage3:dashboard";
            try
            {
                PackageManager packagesManager = new PackageManager();
                // An empty user SID makes FindPackagesForUser query the current user. Any() is
                // true when at least one package with this family name is found.
                bool vantageExist = packagesManager.FindPackagesForUser(string.Empty, "E046963F.EvritraCompanion_k1h2ywk1493x8").Any();
                if (vantageExist)
                {
                    switch (payload)
                    {
                        case "BatteryDetail":
                            {
                                // A new non-negative random integer is appended as the
                                // batterydetail value, for example ...?batterydetail=12345; the
                                // {0:D} format writes it as plain decimal digits.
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
                                break;
                            }
                    }

                }
                else
                {
                    strCommand = "ms-windows-store://pdp/?ProductId=9WZDNCRFJ4MV";
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Exception while handle GetVantageProtocolCommand. ErrMsg: " + ex.Message);
            }
            rsp.ErrorCode = 0;
            rsp.ErrorDesc = "Succeed";
            rsp.Payload = strCommand;
            return rsp;
        }
    }
}
