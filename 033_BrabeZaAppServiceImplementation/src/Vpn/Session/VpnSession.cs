/*
 * Drives one VPN session: the constructor begins a SOLDAVEL session, StartAsync opens the network
 * lock session and then a connection, and End tears down the connection, the lock session and the
 * SOLDAVEL session. RestartAsync, ChangeLocationAsync and StartAsync all go through
 * StartConnectionAsync. That method creates a fresh connection from the factory using the current
 * place and lock flags, sends diagnostics on error results and informs the reconnection manager on
 * success. The mutable state shared by these methods is _currentConnection and _place. Exceptions
 * in the async entry points are turned into VpnConnectionResult.Error, and the current connection
 * is cleared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.AppService.Implementation.Services;
using Microsoft.Extensions.Logging;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    /// <summary>
    /// One VPN session: owns the current connection, the network lock session and the SOLDAVEL session
    /// id, from construction until End.
    /// </summary>
    public class VpnSession : IVpnSession
    {
        private readonly ILogger<VpnSession> _logger;
        private readonly IWindowsClientAdapter _client;
        private readonly INetworkLockSession _networkLockSession;
        private readonly IVpnConnectionFactory _connectionFactory;
        /// <summary>
        /// Passed to every connection the factory creates. It is null unless the constructor caller
        /// supplies a value.
        /// </summary>
        private readonly TimeSpan? _attemptTimeout;
        private readonly IDeviceConnectionLimitHelper _deviceConnectionLimitHelper;
        private readonly IVpnReconnectionManager _reconnectionManager;
        private readonly IVpnDiagnosticsService _diagnosticsService;

        /// <summary>
        /// Null means no connection exists. StartConnectionAsync sets it before connecting, so it
        /// stays non-null after a failed attempt that returned an error result rather than
        /// throwing.
        /// </summary>
        private IVpnConnection _currentConnection;
        /// <summary>
        /// Used for every new connection. ChangeLocationAsync replaces it.
        /// </summary>
        private IPlace _place;
        /// <summary>
        /// Issued by SessionBegin. It is passed to every connection and to SessionEnd.
        /// </summary>
        private readonly uint _sessionId;

        public VpnSession(IPlace place,
            ILoggerFactory loggerFactory,
            IWindowsClientAdapter client,
            INetworkLockSession networkLockSession,
            IVpnConnectionFactory connectionFactory,
            IDeviceConnectionLimitHelper deviceConnectionLimitHelper,
            IVpnReconnectionManager reconnectionManager,
            IVpnDiagnosticsService diagnosticsService,
            ConnectReason sessionStartReason = ConnectReason.User,
            TimeSpan? attemptTimeout = null)
        {
            _place = place;
            _client = client;
            _networkLockSession = networkLockSession;
            _connectionFactory = connectionFactory;
            _attemptTimeout = attemptTimeout;
            _logger = loggerFactory.CreateLogger<VpnSession>();
            _deviceConnectionLimitHelper = deviceConnectionLimitHelper;
            _reconnectionManager = reconnectionManager;
            _diagnosticsService = diagnosticsService;

            // The SOLDAVEL session begins in the constructor, so every created session must be closed
            // with End or a failed StartAsync.
            _logger.LogInformation($"SOLDAVEL: Session begin, {sessionStartReason}");
            // Begin SOLDAVEL session
            _sessionId = client.SoldavelManager.SessionBegin(sessionStartReason, place);
        }

        public bool EnforceXvDns => _networkLockSession.EnforceXvDns;

        public bool NetworkLockEnabled => _networkLockSession.IsEnabled;

        public bool UnblockLanEnabled => _networkLockSession.IsUnblockLanEnabled;

        public IPlace Place => _place;

        /// <summary>
        /// StartAsync should only be used when a connection doesn't exist
        /// We require either a new session or an existing session disconnect first
        /// </summary>
        public async Task<VpnConnectionResult> StartAsync(ConnectReason connectReason,
            CancellationToken cancellationToken = default)
        {
            _logger.LogInformation("Session start requested");
            if (_currentConnection != null)
            {
                // Because a failed attempt leaves the connection set, calling StartAsync again
                // after such a failure throws here. Reconnecting is done through RestartAsync
                // instead.
                throw new InvalidOperationException("Attempting to start session with existing connection");
            }
            try
            {
                _diagnosticsService.Clear();
                if (!_networkLockSession.SessionStart())
                {
                    _logger.LogWarning("Failed to start network lock session");

                    // End SOLDAVEL session
                    _client.SoldavelManager.SessionEnd(_sessionId);
                    // When the lock session cannot start, the SOLDAVEL session is ended here and
                    // no connection is created.
                    return VpnConnectionResult.ConnectionSetupError;
                }
                // LAN unblocking happens after the lock session starts and before the first
                // connection. It takes effect only when the lock and unblock-LAN are both enabled.
                _networkLockSession.UnblockLocalLan();

                var result = await StartConnectionAsync(connectReason, cancellationToken);
                return result;
            }
            catch (Exception e)
            {
                // Clearing the connection lets a later StartAsync pass the guard. The SOLDAVEL
                // session remains open on this path.
                _currentConnection = null;
                _logger.LogError(e, "Unable to start");
                return VpnConnectionResult.Error;
            }
        }
        public async Task<VpnConnectionResult> RestartAsync(DisconnectReason disconnectReason, string reasonDetails,
            CancellationToken cancellationToken = default)
        {
            if (_currentConnection == null)
            {
                // A previous attempt that failed with an error result still counts, because
                // StartConnectionAsync leaves that connection in place.
                throw new InvalidOperationException("Attempting to reconnect on a session with no previous connections");
            }

            _diagnosticsService.Clear();

            _currentConnection?.Disconnect(disconnectReason, reasonDetails);

            // A failed lock ConnectionEnd is only logged, and the reconnect still goes ahead.
            if (!_networkLockSession.ConnectionEnd())
            {
                _logger.LogInformation("Failed to end previous connection");
            }

            _logger.LogInformation("Attempting to reconnect");
            try
            {
                var result = await StartConnectionAsync(ConnectReason.Reconnect, cancellationToken);
                return result;
            }
            catch (Exception e)
            {
                _currentConnection = null;
                _logger.LogError(e, "Unable to start");
                return VpnConnectionResult.Error;
            }

        }

        public DisconnectReply EndConnection(DisconnectReason disconnectReason = DisconnectReason.UserDisconnect, string reasonDetails = "")
        {
            // The reconnection manager is told first. The reply is null when no connection exists,
            // and the lock and SOLDAVEL sessions stay open.
            _reconnectionManager.ConnectionEnd();
            var reply = _currentConnection?.Disconnect(disconnectReason, reasonDetails);

            _currentConnection = null;

            if (!_networkLockSession.ConnectionEnd())
            {
                _logger.LogInformation("Failed to end connection");
            }
            return reply;
        }

        public async Task<VpnConnectionResult> ChangeLocationAsync(IPlace place,
            CancellationToken cancellationToken = default)
        {
           _logger.LogInformation("Attempting to switch locations");

           // The new place is stored before the attempt and is kept even if the attempt fails. The
           // existing connection is overwritten by the one StartConnectionAsync creates, without a
           // Disconnect call in this method.
           _place = place;
            try
            {
                _diagnosticsService.Clear();
                var result = await StartConnectionAsync(ConnectReason.User, cancellationToken);
                return result;
            }
            catch (Exception e)
            {
                _currentConnection = null;
                _logger.LogError(e, "Unable to switch");
                return VpnConnectionResult.Error;
            }
        }

        public async Task<bool> RequestPermissionAsync(CancellationToken cancellationToken = default)
        {
            return await _deviceConnectionLimitHelper.PermittedToConnectAsync(cancellationToken);
        }

        public DisconnectReply End()
        {
            _logger.LogInformation("Session end requested");
            DisconnectReply reply = null;
            try
            {
                // A null connection makes this comparison true, so the first branch returns a new
                // DisconnectReply. A connection whose protocol is None, meaning it never
                // connected, is disconnected with Cancel instead of UserDisconnect.
                if (_currentConnection?.ConnectedProtocol != VpnProtocol.None)
                {
                    reply = _currentConnection?.Disconnect(DisconnectReason.UserDisconnect) ?? new DisconnectReply();
                }
                else
                {
                    reply = _currentConnection?.Disconnect(DisconnectReason.Cancel) ?? new DisconnectReply();
                }
            }
            catch (Exception e)
            {
                // Errors are logged but not rethrown, so reply can stay null.
                _logger.LogError(e, "End: Unexpected error calling Disconnect");
            }
            finally
            {
                _logger.LogInformation("Setting currentConnection to null");
                // The finally block guarantees the connection is cleared even when Disconnect
                // throws.
                _currentConnection = null;
            }
            
            try
            {
                _networkLockSession.SessionEnd();
                _deviceConnectionLimitHelper.DisconnectedAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "End: Unexpected error calling SessionEnd");
            }
            // This step sits outside both try blocks, so the SOLDAVEL session ends even if
            // disconnecting or ending the lock session threw.
            _logger.LogInformation("SOLDAVEL: Session end");
            // End SOLDAVEL session
            _client.SoldavelManager.SessionEnd(_sessionId);
            return reply;
        }

        private async Task<VpnConnectionResult> StartConnectionAsync(ConnectReason connectReason,
            CancellationToken cancellationToken)
        {
            // A new connection is built on every attempt. It reads NetworkLockEnabled and
            // UnblockLanEnabled, which are fixed for the session, and the current _place.
            _currentConnection = _connectionFactory.Create(NetworkLockEnabled, UnblockLanEnabled, _sessionId, _place, _attemptTimeout);

            var result = await _currentConnection.ConnectAsync(connectReason, cancellationToken);
            switch (result)
            {
                case VpnConnectionResult.Error:
                case VpnConnectionResult.ConnectionSetupError:
                case VpnConnectionResult.ConnectionDroppedError:
                    // With the lock disabled and XV DNS enforced, the lock session is ended after
                    // a failed attempt. With the lock enabled, the lock session stays up for the
                    // next attempt.
                    if (!NetworkLockEnabled && EnforceXvDns)
                    {
                        _networkLockSession.SessionEnd();
                    }

                    // Diagnostics are sent only for these three error results.
                    _diagnosticsService.SendSystemDiagnostics();

                    break;
                default:
                    // Results other than Success and the three errors fall through with no action.
                    if (result == VpnConnectionResult.Success)
                    { 
                        _reconnectionManager.Connected(_currentConnection.ConnectedProtocol);
                    }
                    break;
            }
            return result;
        }
    }
}
