/*
 * Probes the machine for what the battery widget depends on: a registry version value, an
 * installed service, an openable device path, and a plugin DLL on disk. Each check is independent
 * and returns a bool, so callers can combine them in any order. A missing item yields false. An
 * unexpected registry value type, however, throws to the caller.
 */
using Evritra.VantageService.Utilities.LogUtil;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using BatteryWidgetAddin.PayloadTypes;
using System.IO;

namespace BatteryWidgetAddin.Util
{
    public class CapabilityCheck
    {
        private const string ITSDriverRegPath = @"SYSTEM\CurrentControlSet\Services\LITSSVC\LNBITS\IC";
        private const string ITSDriverRegVal = "Version";
        private const int ITSDriverMinVers = 0x5000;

        private const string EnergyDrv = @"\\.\EnergyDrv";
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint FILE_SHARE_WRITE = 0x00000002;
        private const uint CREATE_ALWAYS = 2;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        private const int INVALID_HANDLE_VALUE = -1;

        private const uint SC_MANAGER_CONNECT = 0x0001;
        private const uint SERVICE_QUERY_CONFIG = 0x0001;

        /// <summary>
        /// Compare ITS driver version.
        /// </summary>
        public static bool IsITSDriverVersionOK()
        {
            // The key is opened read-only under HKEY_LOCAL_MACHINE; a missing key is logged and
            // treated as too old.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(ITSDriverRegPath, false);
            if (key == null)
            {
                Logger.Error("[IsITSDriverVersionOK] Open reg sub key is null.");
                return false;
            }
            // The 0 default covers a missing value. A value that is not a DWORD boxes to another
            // type, and the int cast then throws InvalidCastException to the caller.
            int itsVersion = (int)key.GetValue(ITSDriverRegVal, 0);
            key.Close();
            // Example: a Version of 0x4FFF is below ITSDriverMinVers and yields false, while
            // 0x5000 or higher yields true.
            if (itsVersion < ITSDriverMinVers)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check Its server status
        /// </summary>
        public static bool IsITSServerOK()
        {
            bool ret = false;

            // Null machine and database names open the local service control manager, and
            // SC_MANAGER_CONNECT is enough to then open a service by name.
            IntPtr sc_man = NativeMethods.OpenSCManager(null, null, SC_MANAGER_CONNECT);
            if (IntPtr.Zero != sc_man)
            {
                // Success means only that a service named LITSSVC is installed and its
                // configuration can be queried; whether it is running is not checked. Both handles
                // are closed before returning.
                IntPtr svc = NativeMethods.OpenService(sc_man, "LITSSVC", SERVICE_QUERY_CONFIG);
                if (IntPtr.Zero != svc)
                {
                    ret = true;
                    NativeMethods.CloseServiceHandle(svc);
                }
                NativeMethods.CloseServiceHandle(sc_man);
            }
            return ret;
        }

        /// <summary>
        /// Check Em driver status
        /// </summary>
        public static bool IsEMDriverOK()
        {
            // Success depends only on whether the device path can be opened. The handle is closed
            // right away because nothing is read or written.
            IntPtr hDevice = NativeMethods.CreateFile(EnergyDrv, GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ | FILE_SHARE_WRITE, 0, CREATE_ALWAYS, FILE_ATTRIBUTE_NORMAL, 0);
            if (hDevice == new IntPtr(INVALID_HANDLE_VALUE))
            {
                Logger.Error($"[Handle] EM Driver is not OK. Failed errorCode = {Marshal.GetLastWin32Error()}");
                return false;
            }

            NativeMethods.CloseHandle(hDevice);
            return true;
        }

        public static bool IsIdeaNoteBookPluginOK()
        {
            // The x64 folder is checked before the x86 one, and either DLL being present is enough
            // for true.
            string strDir = Environment.ExpandEnvironmentVariables("%PROGRAMDATA%");
            strDir = strDir + @"\Lenovo\ImController\Plugins\IdeaNotebookPlugin\";
            string strPath = strDir + @"x64\IdeaNotebookPlugin.dll";
            if (File.Exists(strPath))
            {
                return true;
            }

            strPath = strDir + @"x86\IdeaNotebookPlugin.dll";
            if (File.Exists(strPath))
            {
                return true;
            }

            return false;
        }
    }
}
