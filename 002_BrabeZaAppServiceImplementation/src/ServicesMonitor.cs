/*
 * Tracks whether the VPN and system services are reachable by combining the availability events
 * from their two event sinks into one ServicesState, which starts with both services offline. Each
 * event replaces the state with a new object that changes only its own flag and keeps the other,
 * then raises ServicesStateChanged.
 */
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using System;

namespace BrabeZa.AppService.Implementation
{
    public class ServicesMonitor : IServicesMonitor
    {
        public ServicesMonitor(IVpnServiceEventSink vpnEventSink, ISystemServiceEventSink systemEventSink)
        {
            vpnEventSink.ServiceAvailableChanged += UpdateVpnServiceStatus;
            systemEventSink.ServiceAvailableChanged += UpdateSysServiceStatus;

            ServicesState = new ServicesState(false, false);
        }

        public event Action<ServicesState>? ServicesStateChanged;

        public ServicesState ServicesState { get; private set; }

        /// <summary>
        /// The other service's flag is read and the new state is built under the lock, so two
        /// concurrent updates cannot each overwrite the flag the other just set.
        /// </summary>
        private void UpdateVpnServiceStatus(bool connected)
        {
            lock (_stateLock)
            {
                ServicesState = new ServicesState(connected, ServicesState.SystemServiceOnline);
            }
            ServicesStateChanged?.Invoke(ServicesState);
        }

        private void UpdateSysServiceStatus(bool connected)
        {
            lock (_stateLock)
            {
                ServicesState = new ServicesState(ServicesState.VpnServiceOnline, connected);
            }
            ServicesStateChanged?.Invoke(ServicesState);
        }
        private readonly object _stateLock = new object();
    }

    /// <summary>
    /// Immutable snapshot: a change is published by creating a new instance, never by altering an
    /// existing one.
    /// </summary>
    public class ServicesState
    {
        public ServicesState(bool isVpnServiceOnline, bool isSystemServiceOnline)
        {
            VpnServiceOnline = isVpnServiceOnline;
            SystemServiceOnline = isSystemServiceOnline;
        }

        public bool VpnServiceOnline { get; }
        
        public bool SystemServiceOnline { get; }
    }
}
