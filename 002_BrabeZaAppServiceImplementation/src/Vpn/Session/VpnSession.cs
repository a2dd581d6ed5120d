/*
 * Holds one user VPN session across several connections. The constructor opens a Soldavel session
 * and StartAsync applies the network lock and makes the first connection. RestartAsync and
 * ChangeLocationAsync replace the connection, EndConnection drops only the connection, and End
 * closes both the connection and the session. Each connection is made in StartConnectionAsync
 * through the connection factory and stored in _currentConnection, which StartAsync needs to be
 * null and RestartAsync needs to be set. Exceptions while connecting become
 * VpnConnectionResult.Error and clear _currentConnection.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.AppService.Grpc;
using Xc;
using Xc.Soldavel;
using static Xc.Soldavel.ConnectReason;
using static Xc.Soldavel.DisconnectReason;
using static Xc.Soldavel.ConnectionMethod;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    public class VpnSession : IVpnSession
    {
        private readonly ILogger<VpnSession> _logger;
        private readonly IWindowsClientAdapter _client;
        private readonly INetworkLockSession _networkLockSession;
        private readonly IVpnConnectionFactory _connectionFactory;
        private readonly TimeSpan? _attemptTimeout;
        /// <summary>
        /// Session id from SoldavelManager.SessionBegin; it goes to every connection the factory
        /// creates and to SessionEnd in End.
        /// </summary>
        private uint _sessionId;
        /// <summary>
        /// The latest connection, successful or not. It is null before the first start, after
        /// EndConnection or End, and after a connect that threw.
        /// </summary>
        private IVpnConnection _currentConnection = null;
        /// <summary>
        /// Replaced by ChangeLocationAsync and read by StartConnectionAsync each time a connection
        /// is made.
        /// </summary>
        private IPlace _place;
        private readonly IDeviceConnectionLimitHelper _deviceConnectionLimitHelper;
        private readonly IVpnReconnectionManager _reconnectionManager;


        public VpnSession(
            IPlace place,
            ILoggerFactory loggerFactory,
            IWindowsClientAdapter client,
            INetworkLockSession networkLockSession,
            IVpnConnectionFactory connectionFactory,
            IDeviceConnectionLimitHelper deviceConnectionLimitHelper,
            IVpnReconnectionManager reconnectionManager,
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

            _logger.LogInformation($"SOLDAVEL: Session begin, {CR_USER}");
            // The session begins in the constructor, so every instance opens a Soldavel session,
            // which End closes.
            _sessionId = _client.SoldavelManager.SessionBegin(CR_USER, place);
        }


        public bool EnforceXvDns => _networkLockSession.EnforceXvDns;
        public bool NetworkLockEnabled => _networkLockSession.IsEnabled;
        public bool UnblockLanEnabled => _networkLockSession.IsUnblockLanEnabled;

        /// <summary>
        /// Start a session that the user can subsequently connect to.
        /// This will start the first connection in a session.
        /// You can subsequently call EndSession when switching locations etc
        /// </summary>
        /// <returns>The result of the connection attempt.</returns>
        public async Task<VpnConnectionResult> StartAsync(CancellationToken cancellationToken = default)
        {
            _logger.LogInformation("Session start requested");

            if (_currentConnection != null)
            {
                var msg = "Attempting to start session with existing connection";
                throw new InvalidOperationException(msg);
            }

            try
            {
                // The lock and DNS blocking come up before any connection is tried.
                // UnblockLocalLan only acts when both the lock and LAN unblocking are on.
                _networkLockSession.SessionStart();
                _networkLockSession.UnblockLocalLan();
                return await StartConnectionAsync(cancellationToken);
            }
            catch (Exception e)
            {
                _currentConnection = null;
                _logger.LogError(e, "Unable to start");
                return VpnConnectionResult.Error;
            }
        }

        /// <summary>
        /// Restart the current user initiated connection.
        /// Only can happen if the user has already connected to the vpn for this session.
        /// </summary>
        /// <returns>The result of the connection attempt.</returns>
        public async Task<VpnConnectionResult> RestartAsync(DisconnectReason disconnectReason, CancellationToken cancellationToken = default)
        {
            if (_currentConnection == null)
            {
                var msg = "Attempting to reconnect on a session with no previous connections";
                throw new InvalidOperationException(msg);
            }

            // Disconnect the current one
            _currentConnection?.Disconnect(disconnectReason);
            // Clears the VPN DNS and lock state of the old connection before the new one starts.
            _networkLockSession.ConnectionEnd();

            _logger.LogInformation("Attempting to reconnect");

            try
            {
                // _currentConnection still points at the old connection here, so its
                // ConnectedEndpoint is passed as the requested endpoint and tried first. If the
                // old one never connected, this is null and only generated endpoints are used.
                return await StartConnectionAsync(cancellationToken, _currentConnection?.ConnectedEndpoint);
            }
            catch (Exception e)
            {
                _currentConnection = null;
                _logger.LogError(e, "Unable to start");
                return VpnConnectionResult.Error;
            }
        }

        /// <summary>
        /// Call this when ending a single connection but not the session, such as
        /// when switching locations
        /// </summary>
        public DisconnectReply EndConnection(DisconnectReason disconnectReason = DR_REQUESTED)
        {
            _reconnectionManager.ConnectionEnd();
            // With no current connection this does nothing and returns null.
            var r = _currentConnection?.Disconnect(disconnectReason);
            _currentConnection = null;
            _networkLockSession.ConnectionEnd();
            return r;
        }

        /// <summary>
        /// Attempt to switch to a new location.
        /// Cleanly ends any previous connections this session.
        /// </summary>
        /// <param name="place">The new loation.</param>
        public async Task<VpnConnectionResult> ChangeLocationAsync(
            IPlace place,
            CancellationToken cancellationToken = default)
        {
            _logger.LogInformation("Attempting to switch locations");
            _place = place;

            try
            {
                // StartConnectionAsync overwrites _currentConnection with the new connection; this
                // method makes no disconnect call of its own.
                return await StartConnectionAsync(cancellationToken);
            }
            catch (Exception e)
            {
                _currentConnection = null;
                _logger.LogError(e, "Unable to switch");
                // Caller should call EndSession in this case
                return VpnConnectionResult.Error;
            }
        }

        public async Task<bool> RequestPermissionAsync(CancellationToken cancellationToken = default)
        {
            return await _deviceConnectionLimitHelper.PermittedToConnectAsync(cancellationToken);
        }

        /// <summary>
        /// Provide grpc wrapper
        /// </summary>
        /// <returns>The disconnect reply</returns>
        public DisconnectReply End()
        {
            _logger.LogInformation("Session end requested");

            DisconnectReply disconnectReply = null;

            try
            {
                // The reason depends on whether the connection ever succeeded, since
                // ConnectedEndpoint is only set on success.
                if (_currentConnection?.ConnectedEndpoint != null)
                {
                    disconnectReply = _currentConnection?.Disconnect(DR_REQUESTED) ?? new DisconnectReply();
                }
                else
                {
                    // We haven't yet connected successfully
                    disconnectReply = _currentConnection?.Disconnect(DR_REQUESTED_NOT_CONNECTED) ?? new DisconnectReply();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "End: Unexpected error calling Disconnect");
            }
            finally
            {
                // Must set this to null, else attempting to call End on a session during a second connection attempt will fail.
                _logger.LogInformation("Setting currentConnection to null");
                // Cleared even if Disconnect threw, so the lock teardown below and later calls see
                // no connection.
                _currentConnection = null;
            }

            // Next add any finalization code.
            try
            {
                // Still runs when the disconnect failed, because that exception was caught above.
                // The task from DisconnectedAsync is not awaited.
                _networkLockSession.SessionEnd();
                _deviceConnectionLimitHelper.DisconnectedAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "End: Unexpected error calling SessionEnd");
            }


            _logger.LogInformation("SOLDAVEL: Session end");
            // Outside any try, so an exception here reaches the caller after the lock has already
            // been released.
            _client.SoldavelManager.SessionEnd(_sessionId);

            // Return the result
            return disconnectReply;
        }

        private async Task<VpnConnectionResult> StartConnectionAsync(CancellationToken cancellationToken, IVpnEndpoint endpoint = null)
        {
            // A fresh connection object on every call, built from the current lock flags, place,
            // session id and timeout.
            _currentConnection = _connectionFactory.Create(
                NetworkLockEnabled,
                UnblockLanEnabled,
                _sessionId,
                _place,
                _attemptTimeout,
                endpoint);


            var result = await _currentConnection.ConnectAsync(cancellationToken);

            // Cancelled has no case, so a cancelled connect neither ends the lock session nor
            // notifies the reconnection manager.
            switch (result)
            {
                case VpnConnectionResult.NoEndpointLeft:
                case VpnConnectionResult.NoEndpoint:
                case VpnConnectionResult.Error:
                    // With the lock off and EnforceXvDns set, a failed connect ends the
                    // network-lock session; with the lock on, the lock stays in place after a
                    // failure.
                    if (NetworkLockEnabled == false && EnforceXvDns)
                    {
                        _networkLockSession.SessionEnd();
                    }
                    break;
                case VpnConnectionResult.Success:
                    // Passes the protocol of the endpoint that connected, or null if none was
                    // recorded.
                    _reconnectionManager.Connected(_currentConnection.ConnectedEndpoint?.Protocol);
                    break;
            }
            return result;
        }
    }
}
