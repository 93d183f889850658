/*
 * Sends single requests through AddinHost and checks the responses of the logging, power-status,
 * protocol-link and launch commands. It also checks requests that no handler accepts. The battery
 * is read from folders named by POWER_SUPPLY_DIR, and the companion app's presence comes from a
 * folder under XDG_DATA_HOME.
 */
using System;
using System.IO;
using Evritra.VantageService.Utilities.Contract;
using Xunit;

namespace BatteryWidgetAddin.Tests
{
    public class RequestTests
    {
        /// <summary>
        /// On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME. A Packages folder with
        /// this name there makes the stub PackageManager report the package as installed.
        /// </summary>
        private const string Companion = "E046963F.EvritraCompanion_k1h2ywk1493x8";

        [Fact]
        public void WriteLogWritesTheMessageAtItsLevel()
        {
            TextWriter stderr = Console.Error;
            var log = new StringWriter();
            // The stub Logger writes to standard error, so redirecting it captures the log. The
            // finally block puts the real stream back.
            Console.SetError(log);
            try
            {
                Response rsp = AddinHost.Send("Write-Log", "{\"Type\":\"Warn\",\"Message\":\"battery low\"}");
                Assert.Equal(0, rsp.ErrorCode);
                Assert.Contains("Warn [BatteryWidgetLog]: battery low", log.ToString());
            }
            finally
            {
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void WriteLogWithMalformedJsonFails()
        {
            Response rsp = AddinHost.Send("Write-Log", "{\"Type\":");
            Assert.Equal(-1, rsp.ErrorCode);
            // A truncated object makes Json.NET throw, and its message comes back in the payload.
            Assert.StartsWith("{\"Message\":\"Unexpected end", rsp.Payload);
        }

        [Theory]
        [InlineData("BatteryWidget", "Get-Nothing")]
        [InlineData("OtherContract", "Enable")]
        public void UnknownRequestIsNotSupported(string contract, string command)
        {
            Response rsp = AddinHost.Send(command, contract: contract);
            Assert.Equal(404, rsp.ErrorCode);
            Assert.Equal(contract + "-" + command + " is not supported", rsp.ErrorDesc);
        }

        [Fact]
        public void SystemPowerStatusReadsTheBattery()
        {
            string supplies = AddinHost.NewTempDir();
            string battery = Directory.CreateDirectory(Path.Combine(supplies, "BAT0")).FullName;
            // The trailing newlines match how sysfs writes these files, and the stub trims them
            // when reading.
            File.WriteAllText(Path.Combine(battery, "type"), "Battery\n");
            File.WriteAllText(Path.Combine(battery, "status"), "Discharging\n");
            File.WriteAllText(Path.Combine(battery, "capacity"), "57\n");
            // 15000000 divided by 10000000 is 1.5 hours, which appears as RemainingTime 90.0, so
            // the payload counts minutes. The capacity of 57 becomes Percentage.
            File.WriteAllText(Path.Combine(battery, "energy_now"), "15000000\n");
            File.WriteAllText(Path.Combine(battery, "power_now"), "10000000\n");
            using (AddinHost.SetEnv("POWER_SUPPLY_DIR", supplies))
            {
                Response rsp = AddinHost.Send("Get-SystemPowerStatus");
                Assert.Equal(0, rsp.ErrorCode);
                Assert.Equal("{\"BatteryFlag\":1,\"Percentage\":57,\"RemainingTime\":90.0}", rsp.Payload);
            }

            Directory.Delete(supplies, true);
        }

        [Fact]
        public void VantageProtocolLinksToTheCompanionOrItsStorePage()
        {
            string data = AddinHost.NewTempDir();
            using (AddinHost.SetEnv("XDG_DATA_HOME", data))
            {
                // Before the package folder exists, the link goes to the store page. After it is
                // created, the link uses the app's own protocol.
                Assert.Equal("ms-windows-store://pdp/?ProductId=9WZDNCRFJ4MV", AddinHost.Send("Get-VantageProtocol", "Power").Payload);

                Directory.CreateDirectory(Path.Combine(data, "Packages", Companion));
                Assert.Matches("^evritra-vantage3:device-settings\\?batterydetail=[0-9]+$", AddinHost.Send("Get-VantageProtocol", "BatteryDetail").Payload);
                Assert.Equal("evritra-vantage3:power", AddinHost.Send("Get-VantageProtocol", "Power").Payload);
            }

            Directory.Delete(data, true);
        }

        [Fact]
        public void LaunchWithUnknownPayloadLaunchesNothing()
        {
            string data = AddinHost.NewTempDir();
            Directory.CreateDirectory(Path.Combine(data, "Packages", Companion));
            using (AddinHost.SetEnv("XDG_DATA_HOME", data))
            {
                // The companion is installed here, so the failure comes only from the unknown
                // payload.
                Response rsp = AddinHost.Send("Launch-VantageBatteryDetailInfo", "Unknown");
                Assert.Equal(-1, rsp.ErrorCode);
                Assert.Equal("Command is empty", rsp.ErrorDesc);
            }

            Directory.Delete(data, true);
        }
    }
}
