/*
 * Checks that Enable, Disable, Relaunch and the logon event start and stop the real host
 * executable and keep its Run value in the current user's registry. Hosts are counted by both name
 * and full path. Dispose kills any running host and removes the Run value, so each test starts
 * with neither.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.EventHub.EventArgs;
using Microsoft.Win32;
using Xunit;

namespace BatteryWidgetAddin.Tests
{
    public class HostProcessTests : IDisposable
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// The tests expect Enable to write exactly this path as the Run value.
        /// </summary>
        private static readonly string HostPath = Path.Combine(AddinHost.Folder, "BatteryWidgetHost", "BatteryWidgetHost.exe");

        public HostProcessTests()
        {
            // Windows always has the Run key; Mono's registry starts without it.
            Registry.CurrentUser.CreateSubKey(RunKey).Dispose();
        }

        public void Dispose()
        {
            foreach (Process host in RunningHosts())
            {
                // Waiting ensures the process is gone before the next test counts hosts.
                host.Kill();
                host.WaitForExit();
            }

            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                // Passing false means no exception is thrown when the value is already absent.
                run.DeleteValue("BatteryWidgetHost", false);
            }
        }

        private static Process[] RunningHosts()
        {
            return Process.GetProcessesByName("BatteryWidgetHost")
                .Where(p => !p.HasExited && p.MainModule.FileName == HostPath).ToArray();
        }

        private static object RunValue()
        {
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                // GetValue returns null when the value is absent, and the tests read that as the
                // host not being enabled.
                return run.GetValue("BatteryWidgetHost");
            }
        }

        [Fact]
        public void EnableThenDisableStartsAndStopsTheHost()
        {
            Response rsp = AddinHost.Send("Enable");
            Assert.Equal(0, rsp.ErrorCode);
            Assert.Single(RunningHosts());
            Assert.Equal(HostPath, RunValue());
            rsp = AddinHost.Send("Get-BatteryWidgetStatus");
            Assert.Equal(0, rsp.ErrorCode);
            Assert.Equal("{\"IsRunning\":\"true\"}", rsp.Payload);

            var progress = new List<Response>();
            rsp = AddinHost.Send("Disable", progress: progress);
            Assert.Equal(0, rsp.ErrorCode);
            // Disable reports exactly one progress response, and its payload is received.
            Assert.Equal("received", progress.Single().Payload);
            Assert.Empty(RunningHosts());
            Assert.Null(RunValue());
            rsp = AddinHost.Send("Get-BatteryWidgetStatus");
            // With the host stopped, the status command answers with error code 1 but the
            // description Succeed.
            Assert.Equal(1, rsp.ErrorCode);
            Assert.Equal("Succeed", rsp.ErrorDesc);
            Assert.Equal("{\"IsRunning\":\"false\"}", rsp.Payload);
        }

        [Fact]
        public void RelaunchLeavesOneNewHost()
        {
            AddinHost.Send("Enable");
            int first = RunningHosts().Single().Id;

            AddinHost.Send("Relaunch");
            // Single also checks that the old host did not survive alongside the new one.
            Assert.NotEqual(first, RunningHosts().Single().Id);
        }

        [Fact]
        public void LogonStartsTheHostOnlyWhenEnabled()
        {
            var logon = new SessionChangeEventArgs { Trigger = SessionChangeTrigger.SessionLogon };
            AddinHost.Addin.OnSessionChange(logon);
            Assert.Empty(RunningHosts());

            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                // Writing the Run value by hand, without calling Enable, is what makes the next
                // logon start the host.
                run.SetValue("BatteryWidgetHost", HostPath);
            }

            AddinHost.Addin.OnSessionChange(logon);
            Assert.Single(RunningHosts());
        }

        [Fact]
        public void EnableRefusesAnUntrustedHost()
        {
            string trustList = Path.Combine(AddinHost.Folder, "TrustedHashes.txt");
            string trusted = File.ReadAllText(trustList);
            // An empty list makes the stub FileValidator rate every file NotTrusted, so the host
            // fails its check.
            File.WriteAllText(trustList, string.Empty);
            try
            {
                Response rsp = AddinHost.Send("Enable");
                Assert.Equal(-1, rsp.ErrorCode);
                Assert.Equal("Failed,Start process failed.", rsp.ErrorDesc);
                Assert.Empty(RunningHosts());
                Assert.Null(RunValue());
            }
            finally
            {
                // The list is restored in finally because every other test that enables the host
                // depends on it.
                File.WriteAllText(trustList, trusted);
            }
        }
    }
}
