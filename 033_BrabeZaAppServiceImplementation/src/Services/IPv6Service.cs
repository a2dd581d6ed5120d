/*
 * Decides whether IPv6 should be enabled from the VPN connection and manager states, also reading
 * a network-lock setting through the parameter service. GetIPv6Enabled chooses which status to
 * judge, then hands the mapping to GetIPv6ValueFromConnectionStatus.
 */
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.AppService.Implementation.Services
{
    public class IPv6Service : IIPv6Service
    {
        private readonly IParameterService _parameterService;
        private readonly IFeatureProvider _featureProvider;

        public IPv6Service(IParameterService parameterService, IFeatureProvider featureProvider)
        {
            _parameterService = parameterService;
            _featureProvider = featureProvider;
        }

        /// <summary>
        /// Enables IPv6 only when there is no tunnel. Error and Disconnected give true, and any
        /// status not listed also gives true. Connecting, Connected and Disconnecting give false.
        /// </summary>
        public bool GetIPv6ValueFromConnectionStatus(ConnectionState.Types.Status connectionStatus)
        {
            return connectionStatus switch
            {
                ConnectionState.Types.Status.Error        => true,
                ConnectionState.Types.Status.Disconnected => true,
                ConnectionState.Types.Status.Connecting   => false,
                ConnectionState.Types.Status.Disconnecting => false,
                ConnectionState.Types.Status.Connected    => false,
                _                        => true,
            };
        }

        /// <summary>
        /// While a reconnect runs the last status stands; with network lock on, IPv6 stays off until the user's
        /// disconnect has finished; otherwise the current status decides.
        /// </summary>
        public bool GetIPv6Enabled(ConnectionState currentConnectionState, Vpn.ManagerState currentManagerState,
                                   ConnectionState.Types.Status lastConnectionStatus, Vpn.ManagerState lastManagerState,
                                   SystemService.Grpc.ConnectedProtocol connectedProtocol)
        {
            // The previous status is used here instead of the current one. For example, if the
            // last status was Connected and a reconnect is under way, this returns false even if
            // the current status briefly reads Disconnected.
            if (currentManagerState == Vpn.ManagerState.Reconnecting)
            {
                return GetIPv6ValueFromConnectionStatus(lastConnectionStatus);
            }

            // This check runs before the current status is consulted. With network lock on and the
            // manager in any state other than NotConnected, a Disconnected or Error status still
            // yields false.
            if (IsNetworkLockEnabled() && currentManagerState != Vpn.ManagerState.NotConnected)
            {
                return false;
            }

            return GetIPv6ValueFromConnectionStatus(currentConnectionState.Status);
        }

        /// <summary>
        /// The parameter is read on every call, so a change to the network-lock setting applies
        /// from the next evaluation.
        /// </summary>
        private bool IsNetworkLockEnabled() => _parameterService.GetParameter(ParameterName.NetworkLockEnabled).NetworkLockEnabled;
    }
}
