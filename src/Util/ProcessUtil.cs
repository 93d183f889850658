/*
 * Starts, stops and queries the widget host process. Each of these first requires the executable
 * path to exist and to pass a signature trust check, so a host whose file is missing or untrusted
 * is neither launched nor touched. A running process counts as the host only when its name
 * matches, it is in the same session as this process, and its main module path equals the expected
 * path. Copies in other user sessions or from other folders are therefore ignored. Failures are
 * logged and turned into return values rather than thrown, except where a caller-facing status
 * code is computed.
 */
using System;
using System.Diagnostics;
using Evritra.VantageService.Utilities.LogUtil;
using System.IO;
using Evritra.CertificateValidation;

namespace BatteryWidgetAddin.Util
{
    class ProcessUtil
    {
        /// <summary>
        /// Start process
        /// </summary>
        /// <param name="strDirectoryPath">dir path</param>
        /// <param name="strExePath">process path</param>
        /// <param name="strArg">process parameters</param>
        /// <returns></returns>
        public static bool StartProcess(string strDirectoryPath, string strExePath, string strArg = "")
        {
            // This stays false on every early exit, so a false result does not say which check
            // failed; only the log does.
            bool bSucceeded = false;

            Logger.Info("[StartProcess] Start Process begin.");

            // Checks run from cheapest to costliest: argument strings, directory, file, then
            // signature trust.
            if (string.IsNullOrWhiteSpace(strDirectoryPath) || string.IsNullOrWhiteSpace(strExePath))
            {
                Logger.Error("[StartProcess] Start process param is error.");
                return bSucceeded;
            }

            if (!Directory.Exists(strDirectoryPath))
            {
                Logger.Error("[StartProcess] Battery widgit addin host directory path ie not exists.");
                return bSucceeded;
            }

            if (!File.Exists(strExePath))
            {
                Logger.Error("[StartProcess] Battery widgit addin host execute path ie not exists.");
                return bSucceeded;
            }
            else if (FileValidator.GetTrustStatus(strExePath) != TrustStatus.Valid) //Enable Signature Validator.
            {
                Logger.Error("[StartProcess] File Validator get file trust is error.");
                return bSucceeded;
            }

            // Only the file name, working directory and arguments are set; all other StartInfo
            // settings keep their defaults.
            Process processClient = new Process();
            processClient.StartInfo.FileName = strExePath;
            processClient.StartInfo.WorkingDirectory = strDirectoryPath;
            processClient.StartInfo.Arguments = strArg;

            try
            {
                // Start returns false when no new process resource is started. An exception is
                // logged and also leaves the result false.
                bSucceeded = processClient.Start();
            }
            catch (Exception ex)
            {
                Logger.Error("[StartProcess] Start process exceptin hanppend." + ex.Message);
            }

            // Disposing releases only this Process object; the launched host keeps running.
            processClient.Dispose();
            return bSucceeded;
        }

        /// <summary>
        /// Kill process by process name.
        /// </summary>
        /// <param name="strProcessName">process name</param>
        public static void KillProcessByName(string strProcessName, string strExePath)
        {
            Logger.Info("[KillProcessByName] Kill Process begin.");

            // Bad input, a missing file or a failed trust check all return silently with a log
            // line, so callers cannot tell whether anything was killed.
            if (string.IsNullOrWhiteSpace(strProcessName) || string.IsNullOrWhiteSpace(strExePath))
            {
                Logger.Error("[KillProcessByName] Kill process param is error.]");
                return;
            }

            if (!File.Exists(strExePath))
            {
                Logger.Error("[KillProcessByName] Battery widgit addin host execute path ie not exists.");
                return;
            }
            else if (FileValidator.GetTrustStatus(strExePath) != TrustStatus.Valid) //Enable Signature Validator.
            {
                Logger.Error("[KillProcessByName] File Validator get file trust is error.");
                return;
            }

            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                Process[] processes = Process.GetProcessesByName(strProcessName);
                foreach (Process process in processes)
                {
                    // Reading MainModule on an inaccessible process throws. That process is
                    // skipped, and processes later in the list are still killed.
                    try
                    {
                        // == compares strings ordinally and case-sensitively, so a host whose
                        // MainModule path differs only in letter case is not matched. Requiring
                        // this process's session leaves hosts belonging to other logged-on users
                        // alone.
                        if (currentProcess.SessionId == process.SessionId &&
                            strExePath == process.MainModule.FileName &&
                            !process.HasExited)
                        {
                            // Every matching process is killed; the loop does not stop at the
                            // first match.
                            process.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("[KillProcessByName] Kill ProcessByName exceptin hanppend." + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached if listing processes or reading the current process throws; nothing is
                // killed in that case.
                Logger.Error("[KillProcessByName] Kill ProcessByName exceptin hanppend." + ex.Message);
            }

        }

        /// <summary>
        /// Get process status by process name.
        /// </summary>
        /// <param name="strProcessName">process name</param>
        /// <returns>0=alive 1=dead; -1=error</returns>
        public static int GetProcessStatusByName(string strProcessName, string strExePath)
        {
            Logger.Info("[GetProcessStatusByName] Get process status begin.");
            // -1 is returned for bad input, a missing file or a failed trust check, before any
            // enum-based status is assigned.
            int iRet = -1;
            if (string.IsNullOrWhiteSpace(strProcessName) || string.IsNullOrWhiteSpace(strExePath))
            {
                Logger.Error("[GetProcessStatusByName]Get process status param is error.]");
                return iRet;
            }

            if (!File.Exists(strExePath))
            {
                Logger.Error("[GetProcessStatusByName] Battery widgit addin host execute path ie not exists.");
                return iRet;
            }
            else if (FileValidator.GetTrustStatus(strExePath) != TrustStatus.Valid) //Enable Signature Validator.
            {
                Logger.Error("[KillProcessByName] File Validator get file trust is error.");
                return iRet;
            }

            try
            {
                // The status starts at Dead, so an empty process list or a list with no match
                // reports Dead.
                iRet = (int)EHostStatus.Dead;
                Process currentProcess = Process.GetCurrentProcess();
                Process[] processes = Process.GetProcessesByName(strProcessName);
                foreach (Process process in processes)
                {
                    // An inaccessible process sets the error status, which a running host later
                    // in the list still turns into Alive.
                    try
                    {
                        if (currentProcess.SessionId == process.SessionId &&
                            strExePath == process.MainModule.FileName &&
                            !process.HasExited)
                        {
                            iRet = (int)EHostStatus.Alive;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("[KillProcessByName] Kill ProcessByName exceptin hanppend." + ex.Message);
                        // Example: with the list [inaccessible process, unrelated same-named
                        // process], the result ends as StatusGetError, because a non-matching
                        // process never resets it.
                        iRet = (int)EHostStatus.StatusGetError;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[KillProcessByName] Kill ProcessByName exceptin hanppend." + ex.Message);
                // Covers failures while listing processes, and overrides the Dead default.
                iRet = (int)EHostStatus.StatusGetError;
            }

            return iRet;
        }
        /// <summary>
        /// Passes the string straight to Process.Start(string). The returned Process is not
        /// inspected, so true means only that no exception was thrown. A null or whitespace string
        /// returns false and writes no error log.
        /// </summary>
        public static bool StartProcessByProtocol(string strProtocol)
        {
            bool bSucceeded = false;

            Logger.Info("[StartProcessByProtocol] Start Process by protocol begin.");

            if (string.IsNullOrWhiteSpace(strProtocol))
            {
                return bSucceeded;
            }

            try
            {
                Process.Start(strProtocol);
                bSucceeded = true;
            }
            catch (Exception ex)
            {
                Logger.Error("[StartProcessByProtocol] Start process exceptin hanppend." + ex.Message);
            }

            return bSucceeded;
        }
    }
}
