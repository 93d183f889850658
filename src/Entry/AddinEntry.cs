/*
 * Entry point the add-in host loads. It is a stateless class whose request handler and event
 * callbacks each forward their arguments unchanged to static dispatchers, so all behavior lives
 * there. Requests go to RequestDispatcher, whose Response is returned to the host. Every event
 * callback goes to EventDispatcher and returns nothing.
 */
using System;
using System.ComponentModel.Composition;

using BatteryWidgetAddin.Entry.Dispatcher;

using Evritra.Vantage.Addin;
using Evritra.VantageService.Utilities.Addin;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.EventHub.EventArgs;
using Evritra.VantageService.Utilities.LogUtil;

using EventArgs = Evritra.VantageService.Utilities.EventHub.EventArgs;

namespace BatteryWidgetAddin.Entry
{
    /// <summary>
    /// The MEF Export attribute publishes this class under the IAddin contract. A composition
    /// container importing IAddin finds the add-in through this attribute and would not see the
    /// class without it.
    /// </summary>
    [Export(typeof(IAddin))]
    public class AddinEntry : AddinBase
    {
        /// <summary>
        /// Fixed identifier this add-in reports to the host.
        /// </summary>
        public override string Name => "BatteryWidgetAddin";

        public override Response HandleRequest(Request req, Action<Response> progressCallback)
        {
            // The progress callback is passed through as given, and each handler decides whether
            // to call it.
            return RequestDispatcher.HandleRequest(req, progressCallback);
        }

        public override void OnAppxDeploymentEvent(AppxDeploymentEventArgs eventArgs)
        {
            EventDispatcher.OnAppxDeploymentEvent(eventArgs);
        }

        public override void OnRegistryChange(RegistryChangeEventArgs eventArgs)
        {
            EventDispatcher.OnRegistryChange(eventArgs);
        }

        public override void OnProcMonEvent(ProcessMonitorEventArgs eventArgs)
        {
            EventDispatcher.OnProcMonEvent(eventArgs);
        }

        public override void OnCustomEvents(EventArgs.Event e)
        {
            EventDispatcher.OnCustomEvents(e);
        }

        public override void OnDeviceChange(DeviceChangeEventArgs eventArgs)
        {
            EventDispatcher.OnDeviceChange(eventArgs);
        }

        public override void OnNetworkChange(NetworkChangeEventArgs eventArgs)
        {
            EventDispatcher.OnNetworkChange(eventArgs);
        }

        public override void OnPowerEvent(PowerEventArgs eventArgs)
        {
            EventDispatcher.OnPowerEvent(eventArgs);
        }

        public override void OnSchedulerEvent(ScheduleEventArgs eventArgs)
        {
            EventDispatcher.OnSchedulerEvent(eventArgs);
        }

        /// <summary>
        /// Users logged off and login
        /// </summary>
        /// <param name="eventArgs"></param>
        public override void OnSessionChange(SessionChangeEventArgs eventArgs)
        {
            // Among the forwarded events, session change is the only one EventDispatcher acts on;
            // the other targets have empty bodies.
            EventDispatcher.OnSessionChange(eventArgs);
        }

        public override void OnWlanEvent(WlanEventArgs eventArgs)
        {
            EventDispatcher.OnWlanEvent(eventArgs);
        }
    }
}
