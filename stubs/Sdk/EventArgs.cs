// Stand-in for the device-management service's SDK: the arguments of the events it sends to
// add-ins.
namespace Evritra.VantageService.Utilities.EventHub.EventArgs
{
    public class Event { }

    public class AppxDeploymentEventArgs { }

    public class RegistryChangeEventArgs { }

    public class ProcessMonitorEventArgs { }

    public class DeviceChangeEventArgs { }

    public class NetworkChangeEventArgs { }

    public class PowerEventArgs { }

    public class ScheduleEventArgs { }

    public class WlanEventArgs { }

    public class SessionChangeEventArgs
    {
        public SessionChangeTrigger Trigger { get; set; }
    }

    public enum SessionChangeTrigger
    {
        SessionLogon
    }
}
