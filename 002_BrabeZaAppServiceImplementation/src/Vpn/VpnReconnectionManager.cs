/*
 * Reacts to three triggers by asking the connection manager to restart: a system wake, a tunnel
 * error reported by the VPN service, and a network change. Each trigger checks a different source.
 * Wake checks internet reachability and the last UI state, a tunnel error checks the manager
 * state, and a network change checks the protocol recorded through Connected plus the last raw
 * service status. The tunnel error and network change paths set the state manager to Reconnecting
 * before restarting, so the UI sees Reconnecting instead of the intermediate drop.
 */
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using Xc.Soldavel;
using ConnectionStateReply = BrabeZa.VpnService.Grpc.ConnectionStateReply;
using VpnConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;
namespace BrabeZa.AppService.Implementation.Vpn
{
    /// <summary>
    /// Restarts the VPN after a system wake, a tunnel error or a network change,
    /// depending on the current connection and protocol. Start must be called before any of these
    /// events arrive, because it sets the connection manager.
    /// </summary>
    public class VpnReconnectionManager : IVpnReconnectionManager
    {
        private readonly IInternetReachabilityService _internetReachabilityService;
        private readonly IVpnConnectionStateManager _connectionStateManager;
        private readonly IVpnReconnectionReasonMapping _reconnectionReasonMapping;
        private readonly ILogger<VpnReconnectionManager> _logger;
        private readonly BrabeZa.VpnService.Grpc.IVpnServiceEventSink _eventSink;
        private readonly ISystemEventSource _systemEventSource;

        /// <summary>
        /// Null until Start runs; every restart path calls through it.
        /// </summary>
        private IVpnConnectionManager _vpnConnectionManager;
        /// <summary>
        /// None means no active connection. Only the OpenVPN values make network changes
        /// trigger a reconnect.
        /// </summary>
        Xc.VpnProtocol? _connectedProtocol = Xc.VpnProtocol.None;
        /// <summary>
        /// Network change events are subscribed here, while the service and wake events are
        /// attached only in Start.
        /// </summary>
        public VpnReconnectionManager(
            BrabeZa.VpnService.Grpc.IVpnServiceEventSink eventSink,
            ISystemEventSource systemEventSource,
            IInternetReachabilityService internetReachabilityService,
            INetworkChangeUpdateService networkChangeUpdateService,
            IVpnConnectionStateManager connectionStateManager,
            IVpnReconnectionReasonMapping reconnectionReasonMapping,
            ILogger<VpnReconnectionManager> logger)
        {
            _internetReachabilityService = internetReachabilityService;
            _connectionStateManager = connectionStateManager;
            _reconnectionReasonMapping = reconnectionReasonMapping;
            _logger = logger;
            this._eventSink = eventSink;
            _systemEventSource = systemEventSource;
            networkChangeUpdateService.NetworkChanged += NetworkChanged;
        }

        public void Start(IVpnConnectionManager connectionManager)
        {
            _vpnConnectionManager = connectionManager;
            _eventSink.VpnConnectionStateChanged += EventSinkOnVpnConnectionStateChanged;
            _systemEventSource.SystemWake += SystemEventSourceOnSessionSwitched;
        }

        /// <summary>
        /// Records the protocol of the new connection. Only OpenVpnUdp and OpenVpnTcp let
        /// NetworkChanged restart.
        /// </summary>
        public void Connected(Xc.VpnProtocol? protocol)
        {
            _connectedProtocol = protocol;
        }

        /// <summary>
        /// Resetting to None makes later network changes be ignored until the next Connected call.
        /// </summary>
        public void ConnectionEnd()
        {
            _connectedProtocol = Xc.VpnProtocol.None;
        }

        private void SystemEventSourceOnSessionSwitched()
        {
            _logger.LogInformation("System Wake detected");

            // Restarts only when the internet is reachable and the UI last showed Connected. A
            // wake while offline or disconnected does nothing.
            if (_internetReachabilityService.InternetConnectivityState == Grpc.AppInternetConnectivityState.Connected)
            {
                if (_connectionStateManager.LatestUiConnectionState.Status == Grpc.ConnectionState.Types.Status.Connected)
                {
                    _logger.LogInformation("Restarting Vpn after system wake");
                    // A wake also passes NetworkChanged as the disconnect reason; the detail text
                    // tells the two cases apart.
                    _vpnConnectionManager.Restart(DisconnectReason.NetworkChanged, "System wake");
                }
            }
        }

        private void EventSinkOnVpnConnectionStateChanged(ConnectionStateReply obj)
        {
            switch (obj.State.Status)
            {
                case VpnConnectionState.Types.Status.Disconnected:
                    // Only a tunnel error while the manager is Connected triggers a reconnect.
                    // Setting Reconnecting first makes the state manager hide the following
                    // disconnect and connecting statuses from the UI.
                    if (obj.State.Reason == VpnConnectionState.Types.Reason.Error
                        && _connectionStateManager.GetManagerState() == ManagerState.Connected)
                    {
                        _logger.LogInformation("Restarting Vpn after tunnel error");
                        _connectionStateManager.SetState(ManagerState.Reconnecting);
                        // The mapping turns the service state into the reason and detail text
                        // handed to Restart.
                        var (reason, details) = _reconnectionReasonMapping.GetReconnectReasonAndDetails(obj.State);
                        _vpnConnectionManager.Restart(reason, details);
                    }
                    break;
            }
        }

        private void NetworkChanged(GetNetworkChangeUpdateReply update)
        {
            // An empty NetworkId is treated as no usable network, so nothing restarts until an
            // update with an ID arrives.
            if (string.IsNullOrEmpty(update.NetworkInfo.NetworkId))
            {
                _logger.LogDebug("Ignoring network change received without network ID, likely we don't have Internet");
                return;
            }

            if (_connectedProtocol == Xc.VpnProtocol.OpenVpnUdp || _connectedProtocol == Xc.VpnProtocol.OpenVpnTcp)
            {
                _logger
                    .LogDebug("Connected with OpenVPN, triggering network change");
                // Checks the raw service status rather than the UI state, which can hide the real
                // status while Reconnecting. Before any reply has arrived, the null-conditional
                // comparison is false and the change is ignored.
                if (_connectionStateManager.LatestVpnServiceState?.State.Status == VpnConnectionState.Types.Status.Connected)
                {
                    _logger.LogDebug("Reconnecting on network change");
                    _connectionStateManager.SetState(ManagerState.Reconnecting);
                    _vpnConnectionManager.Restart(DisconnectReason.NetworkChanged, "Network change");
                }
                else
                {
                    _logger
                        .LogDebug("Network change reconnect ignored, VPN not connected");
                }
            }
            else
            {
                _logger
                    .LogDebug("Ignoring network change, not connected with OpenVPN");
            }
        }
    }
}
