/*
 * Maintains a single named value under the current user's Run key, whose entries Windows launches
 * at that user's logon. The enable command adds the value, the disable command deletes it, and the
 * logon handler reads its presence as the signal to relaunch the host. Every method works on
 * HKEY_CURRENT_USER only, so each user's setting is separate.
 */
using Evritra.VantageService.Utilities.LogUtil;
using Microsoft.Win32;
using System;

namespace BatteryWidgetAddin.Util
{
    class RegUtil
    {
        /// <summary>
        /// Relative path opened under Registry.CurrentUser by every method.
        /// </summary>
        private const string RegPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Check the item of registry current user startup item.
        /// </summary>
        /// <param name="strHostName">host name</param>
        /// <returns></returns>
        public static bool IsStartupItemExist(String strHostName)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(strHostName))
                {
                    return false;
                }

                // The key is opened read-only. A missing Run key gives null, which ?. turns into
                // false instead of an exception. Any value with this name counts, whatever its
                // data.
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegPath, false))
                {
                    return (regKey?.GetValue(strHostName)) != null;
                }
            }

            catch (Exception ex)
            {
                // Errors such as denied access are logged and reported as the entry not existing.
                Logger.Error("Exception while IsStartupItemExist(" + strHostName + "). ErrMsg: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Add register
        /// </summary>
        /// <param name="strHostName">host name</param>
        /// <param name="strExePath">host exe path</param>
        /// <returns></returns>
        public static bool AddStartupItem(String strHostName, String strExePath)
        {
            Logger.Info("[AddStartupItem] Add register begin.");
            if (string.IsNullOrWhiteSpace(strHostName) || string.IsNullOrWhiteSpace(strExePath))
            {
                Logger.Error("[AddStartupItem] Add Register param is empty.");
                return false;
            }

            // The key is opened writable. Unlike IsStartupItemExist, exceptions here are not
            // caught and reach the caller, whose catch turns them into ErrorCode -1.
            RegistryKey root = Registry.CurrentUser.OpenSubKey(RegPath, true);
            if (root == null)
            {
                Logger.Error("[AddStartupItem] Add Register Open reg sub key is null.");
                return false;
            }

            // SetValue overwrites any existing entry of the same name, so enabling twice leaves
            // one entry holding the latest path, stored as a string.
            root.SetValue(strHostName, strExePath);
            root.Close();
            return true;
        }

        /// <summary>
        /// Del register
        /// </summary>
        /// <param name="strHostName">host name</param>
        /// <returns></returns>
        public static bool DelStartupItem(String strHostName)
        {
            Logger.Info("[DelStartupItem] Del register begin.");
            if (string.IsNullOrWhiteSpace(strHostName))
            {
                Logger.Error("Del Register param is empty.");
                return false;
            }

            RegistryKey root = Registry.CurrentUser.OpenSubKey(RegPath, true);
            if (root == null)
            {
                Logger.Error("[DelStartupItem] Del Register Open reg sub key is null.");
                return false;
            }

            // Because throwOnMissingValue is false, deleting an absent entry does nothing and the
            // method still returns true.
            root.DeleteValue(strHostName, false);
            root.Close();
            return true;
        }
    }
}
