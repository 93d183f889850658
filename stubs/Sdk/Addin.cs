// Stand-in for the device-management service's SDK: the add-in interface the service loads
// through MEF, and the base class add-ins derive from.
using System;
using Evritra.Vantage.Addin;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.EventHub.EventArgs;

namespace Evritra.Vantage.Addin
{
    public interface IAddin
    {
        Response HandleRequest(Request req, Action<Response> progressCallback);

        void OnSessionChange(SessionChangeEventArgs eventArgs);
    }
}

namespace Evritra.VantageService.Utilities.Addin
{
    public abstract class AddinBase : IAddin
    {
        public abstract string Name { get; }

        public abstract Response HandleRequest(Request req, Action<Response> progressCallback);

        public abstract void OnAppxDeploymentEvent(AppxDeploymentEventArgs eventArgs);

        public abstract void OnRegistryChange(RegistryChangeEventArgs eventArgs);

        public abstract void OnProcMonEvent(ProcessMonitorEventArgs eventArgs);

        public abstract void OnCustomEvents(Event e);

        public abstract void OnDeviceChange(DeviceChangeEventArgs eventArgs);

        public abstract void OnNetworkChange(NetworkChangeEventArgs eventArgs);

        public abstract void OnPowerEvent(PowerEventArgs eventArgs);

        public abstract void OnSchedulerEvent(ScheduleEventArgs eventArgs);

        public abstract void OnSessionChange(SessionChangeEventArgs eventArgs);

        public abstract void OnWlanEvent(WlanEventArgs eventArgs);
    }
}
