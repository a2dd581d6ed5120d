/*
 * Tracks whether the VPN and system services are online by listening to the availability events of
 * both event sinks. Each event builds a new immutable ServicesState under a lock, keeping the
 * other service's flag, and then raises ServicesStateChanged with it.
 */
using System;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;

namespace BrabeZa.AppService.Implementation
{
	public class ServicesMonitor : IServicesMonitor
	{
		public event Action<ServicesState> ServicesStateChanged;
		public ServicesState ServicesState { get; private set; }

		private readonly object _stateLock = new object();

		public ServicesMonitor(IVpnServiceEventSink vpnEventSink, ISystemServiceEventSink systemEventSink)
		{
			vpnEventSink.ServiceAvailableChanged += UpdateVpnServiceStatus;
			systemEventSink.ServiceAvailableChanged += UpdateSysServiceStatus;

			// Both services count as offline until a sink reports otherwise.
			ServicesState = new ServicesState(false, false);
		}

		private void UpdateVpnServiceStatus(bool connected)
		{
			lock (_stateLock)
			{
				ServicesState = new ServicesState(connected, ServicesState.SystemServiceOnline);
			}

			// The event fires outside the lock and reads the property again, so a handler may get
			// a snapshot already replaced by the other sink's update.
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
	}
}
