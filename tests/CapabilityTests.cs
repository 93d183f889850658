/*
 * Checks the two capability commands against a machine that each test builds for itself. xUnit
 * creates a new instance for each test, so the constructor makes a new temp folder every time,
 * points the native layer and PROGRAMDATA at it, and notes which registry key it would have to
 * create. Install writes the driver version and, optionally, the plugin. Dispose removes that key,
 * restores the environment and deletes the folder.
 */
using System;
using System.IO;
using Evritra.VantageService.Utilities.Contract;
using Microsoft.Win32;
using Xunit;

namespace BatteryWidgetAddin.Tests
{
    /// <summary>
    /// Each test makes a machine: the EM device and the ITS service for the native stand-in, the
    /// ITS driver version in HKLM and the plugin under PROGRAMDATA.
    /// </summary>
    public class CapabilityTests : IDisposable
    {
        private const string ITSDriverKey = @"SYSTEM\CurrentControlSet\Services\LITSSVC\LNBITS\IC";

        private readonly string machine = AddinHost.NewTempDir();
        private readonly IDisposable[] environment;
        private readonly string createdKey;

        public CapabilityTests()
        {
            string devices = Directory.CreateDirectory(Path.Combine(machine, "devices")).FullName;
            string services = Directory.CreateDirectory(Path.Combine(machine, "services")).FullName;
            File.WriteAllText(Path.Combine(devices, "EnergyDrv"), string.Empty);
            File.WriteAllText(Path.Combine(services, "LITSSVC"), string.Empty);
            environment = new[]
            {
                AddinHost.SetEnv("WINAPI_DEVICE_DIR", devices),
                AddinHost.SetEnv("WINAPI_SERVICE_DIR", services),
                AddinHost.SetEnv("PROGRAMDATA", machine)
            };

            // The topmost key of the path that does not exist yet is the one to remove afterwards.
            string[] parts = ITSDriverKey.Split('\\');
            // Walks down the path one level at a time and stops at the first missing key. For
            // example, if SYSTEM, CurrentControlSet and Services exist but LITSSVC does not,
            // createdKey becomes SYSTEM\CurrentControlSet\Services\LITSSVC. If the whole path
            // already exists, createdKey stays null and nothing is deleted afterwards.
            for (int i = 1; i <= parts.Length && createdKey == null; i++)
            {
                string key = string.Join("\\", parts, 0, i);
                using (RegistryKey existing = Registry.LocalMachine.OpenSubKey(key))
                {
                    createdKey = existing == null ? key : null;
                }
            }
        }

        public void Dispose()
        {
            if (createdKey != null)
            {
                // Removing the topmost created key also removes every key Install made below it.
                Registry.LocalMachine.DeleteSubKeyTree(createdKey);
            }

            foreach (IDisposable variable in environment)
            {
                variable.Dispose();
            }

            Directory.Delete(machine, true);
        }

        private void Install(int itsVersion, string pluginFolder)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ITSDriverKey))
            {
                // The value is stored as a DWORD. The tests below use 0x5000 and 0x4FFF, which are
                // one apart.
                key.SetValue("Version", itsVersion, RegistryValueKind.DWord);
            }

            // A null folder leaves the plugin out, and NoPluginIsUnavailable relies on that.
            if (pluginFolder != null)
            {
                string plugin = Path.Combine(machine, "Lenovo", "ImController", "Plugins", "IdeaNotebookPlugin", pluginFolder);
                Directory.CreateDirectory(plugin);
                File.WriteAllText(Path.Combine(plugin, "IdeaNotebookPlugin.dll"), string.Empty);
            }
        }

        [Fact]
        public void EverythingPresentIsFullSupport()
        {
            Install(0x5000, "x64");
            Assert.Equal("true", AddinHost.Send("Get-BatteryWidgetCapability").Payload);
            // Each probe opens the EM device and must leave no file open behind it.
            int openFiles = Directory.GetFiles("/proc/self/fd").Length;
            Response rsp = AddinHost.Send("Get-BatteryWidgetCapabilityEx");
            Assert.Equal(0, rsp.ErrorCode);
            Assert.Equal("{\"IsAvailable\":true,\"SupportMode\":0}", rsp.Payload);
            Assert.Equal(openFiles, Directory.GetFiles("/proc/self/fd").Length);
        }

        [Fact]
        public void OldDriverWithX86PluginIsPartialSupport()
        {
            // Compared with the full-support test, the driver is one below 0x5000 and the plugin
            // folder is x86. The plain command then reports false, while the Ex command still
            // reports available with mode 1.
            Install(0x4FFF, "x86");
            Assert.Equal("false", AddinHost.Send("Get-BatteryWidgetCapability").Payload);
            Assert.Equal("{\"IsAvailable\":true,\"SupportMode\":1}", AddinHost.Send("Get-BatteryWidgetCapabilityEx").Payload);
        }

        [Fact]
        public void NoPluginIsUnavailable()
        {
            Install(0x5000, null);
            // A new enough driver is not enough on its own: without the plugin file, the mode is
            // -1.
            Assert.Equal("{\"IsAvailable\":false,\"SupportMode\":-1}", AddinHost.Send("Get-BatteryWidgetCapabilityEx").Payload);
        }
    }
}
