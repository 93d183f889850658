/*
 * Receives the add-in's event callbacks, and every handler body is empty except the one for
 * session change. On each user logon it relaunches the widget host if the per-user startup entry
 * still exists. That entry is the marker the enable command writes and the disable command
 * deletes.
 */
using Evritra.VantageService.Utilities.EventHub.EventArgs;
using Evritra.VantageService.Utilities.LogUtil;
using BatteryWidgetAddin.Util;
using System;

namespace BatteryWidgetAddin.Entry.Dispatcher
{
    public static class EventDispatcher
    {
        public static void OnCustomEvents(Event @event)
        {
        }

        public static void OnAppxDeploymentEvent(AppxDeploymentEventArgs eventArgs)
        {
        }

        public static void OnRegistryChange(RegistryChangeEventArgs eventArgs)
        {
        }

        public static void OnProcMonEvent(ProcessMonitorEventArgs eventArgs)
        {
        }

        public static void OnDeviceChange(DeviceChangeEventArgs eventArgs)
        {
        }

        public static void OnNetworkChange(NetworkChangeEventArgs eventArgs)
        {
        }

        public static void OnPowerEvent(PowerEventArgs eventArgs)
        {
        }

        public static void OnSchedulerEvent(ScheduleEventArgs eventArgs)
        {
        }

        public static void OnSessionChange(SessionChangeEventArgs eventArgs)
        {
            try
            {
                // Only the logon trigger acts; any other trigger value falls through and does
                // nothing.
                if (eventArgs.Trigger == SessionChangeTrigger.SessionLogon)
                {
                    Logger.Info("[SessionLogon] triged.");

                    //Restart widget addin after windows reboot.
                    if (RegUtil.IsStartupItemExist(PathUtil.GetHostName()))
                    {
                        String strHostDir = PathUtil.GetWidgetHostDir();
                        String strHostPath = PathUtil.GetWidgetHostExePath();
                        // This uses the same launch path and argument as the enable command. A
                        // failure is only logged, because an event has no response to report it
                        // in.
                        if (!ProcessUtil.StartProcess(strHostDir, strHostPath, "-StartByContractBatteryWidgetEnable"))
                        {
                            Logger.Error("[SessionLogon] StartProcess " + strHostPath + " failed.");

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the registry read or the launch are logged and dropped here, so
                // they never propagate back into the host's event delivery.
                Logger.Error("[SessionLogon] error: " + ex.Message);
            }
        }

        public static void OnWlanEvent(WlanEventArgs eventArgs)
        {
        }
    }
}
