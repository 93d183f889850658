/*
 * Declares the Win32 functions for opening the service control manager and a service, opening a
 * file or device by name, and closing each kind of handle. With SetLastError set,
 * Marshal.GetLastWin32Error can read a failure's error code after the call.
 */
using System;
using System.Runtime.InteropServices;

namespace BatteryWidgetAddin.Util
{
    /// <summary>
    /// Windows entry points that CapabilityCheck calls.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Handles from this call and from OpenService are released with CloseServiceHandle, not
        /// CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr OpenSCManager(string machineName, string databaseName, uint dwAccess);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);

        /// <summary>
        /// Failure gives INVALID_HANDLE_VALUE, which is -1, not zero. A handle from a successful
        /// call is released with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, int lpSecurityAttributes,
            uint dwCreationDisposition, uint dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr hObject);
    }
}
