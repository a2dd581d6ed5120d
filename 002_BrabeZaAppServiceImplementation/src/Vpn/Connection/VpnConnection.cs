/*
 * Runs one VPN connection by trying candidate endpoints in turn until one succeeds, and tears it
 * down on request. ConnectAsync opens a Soldavel connection record and builds the endpoint list,
 * refreshing the client once if the list is empty and putting any requested endpoint first. For
 * each endpoint it creates a VpnConnectionAttempt and reports start, success or failure to the
 * per-connection network-lock session. On success it records the endpoint and starts an ACCD test;
 * on cancellation or error it ends the network-lock connection and asks the VPN service to
 * disconnect. The public Disconnect closes the Soldavel record opened by ConnectAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.VpnService.Grpc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Vpn.Session;
using BrabeZa.AppService.Grpc;
using Xc;
using Xc.Soldavel;
using DisconnectReply = BrabeZa.AppService.Grpc.DisconnectReply;
using DisconnectRequest = BrabeZa.VpnService.Grpc.DisconnectRequest;
using VpnProtocol = Xc.VpnProtocol;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public class VpnConnection : IVpnConnection
    {
        private readonly VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<VpnConnection> _logger;
        private readonly IWindowsClientAdapter _client;
        private readonly IVpnServiceEventSink _eventSink;
        private readonly IAccdService _accdService;
        private readonly INetworkLockSession _networkLockSession;
        /// <summary>
        /// Guards ConnectAsync against overlapping calls; it is set after ConnectionBegin and
        /// cleared in the finally block, so it is false again once a call returns or throws.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// Id returned by SoldavelManager.ConnectionBegin; it is handed to each attempt and to
        /// ConnectionEnd, and the public Disconnect resets it to 0.
        /// </summary>
        private uint _connectionId;

        public VpnConnection(
            uint sessionId,
            IPlace place,
            VpnService.Grpc.VpnService.VpnServiceClient vpnServiceClient,
            ILoggerFactory loggerFactory,
            IWindowsClientAdapter client,
            IVpnServiceEventSink eventSink,
            IAccdService accdService,
            INetworkLockSession networkLockSession,
            TimeSpan? attemptTimeout = null,
            IVpnEndpoint requestedEndpoint = null,
            LightwayCipherParameter cipher = LightwayCipherParameter.Unknown)
        {
            SessionId = sessionId;
            Place = place;
            _vpnServiceClient = vpnServiceClient;
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger<VpnConnection>();
            _client = client;
            _eventSink = eventSink;
            _accdService = accdService;
            _networkLockSession = networkLockSession;
            AttemptTimeout = attemptTimeout;
            RequestedEndpoint = requestedEndpoint;
            Cipher = cipher;
        }

        public uint SessionId { get; }
        public IPlace Place { get; }
        public TimeSpan? AttemptTimeout { get; }
        public IVpnEndpoint RequestedEndpoint { get; }
        public LightwayCipherParameter Cipher { get; }
        public IVpnEndpoint ConnectedEndpoint { get; private set; }
        /// <summary>
        /// Null until a connect succeeds, because ConnectedEndpoint is only assigned on a
        /// successful attempt.
        /// </summary>
        public VpnProtocol? ConnectedProtocol => ConnectedEndpoint?.Protocol;

        public async Task<VpnConnectionResult> ConnectAsync(ConnectReason connectReason, CancellationToken cancellationToken = default)
        {
            // An overlapping call throws here, before it touches Soldavel or the network lock, so
            // the running call's state is left alone.
            if (_isConnecting)
            {
                var msg = "Connection attempted but we're already connecting!";
                _logger.LogError(msg);
                throw new InvalidOperationException(msg);
            }

            _logger.LogInformation("SOLDAVEL: Connection Begin");
            // Opened before _isConnecting is set; Serial fits the loop below, which tries one
            // endpoint at a time.
            _connectionId = _client.SoldavelManager.ConnectionBegin(SessionId, connectReason, Place, ConnectionMethod.Serial);

            _isConnecting = true;
            VpnConnectionResult connectionResult;
            try
            {
                _logger.LogInformation("Initiating connection...");
                List<IVpnEndpoint> endpoints = _client.GenerateVpnEndpoints(Place);
                // The refresh is tried once only. If the list is still empty afterwards and no
                // endpoint was requested, the method returns NoEndpoint below.
                if (endpoints.Count == 0)
                {
                    await _client.MaybeRefreshAsync(RefreshType.Default, cancellationToken);
                    endpoints = _client.GenerateVpnEndpoints(Place);
                }

                if (RequestedEndpoint != null)
                {
                    // The requested endpoint is inserted after the refresh check, so an empty
                    // generated list still triggers a refresh. Example: nothing generated even
                    // after the refresh, plus one requested endpoint, gives a list of one that is
                    // tried alone.
                    endpoints.Insert(0, RequestedEndpoint);
                }

                if (endpoints.Count == 0)
                {
                    _logger.LogError("Even after a refresh, there are no endpoints.");
                    // This early return skips the ConnectionAttemptFail call at the end, but the
                    // finally block still clears _isConnecting.
                    return VpnConnectionResult.NoEndpoint;
                }

                // Starts at -1 and is incremented before each attempt, so the first attempt gets
                // 0. With a requested endpoint and three generated ones, the attempts get 0, 1, 2
                // and 3.
                int retryCount = -1;
                bool isCancelled = false;
                _logger.LogInformation("Started looping endpoints");
                foreach (var endpoint in endpoints)
                {
                    _logger.LogInformation("connecting to " + endpoint.Description);

                    // Cancellation is checked before the counter and before any network-lock call,
                    // so a cancelled loop leaves no attempt half started.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        isCancelled = true;
                        break;
                    }

                    retryCount++;

                    // Tells the network lock which single endpoint this attempt may reach.
                    _networkLockSession.ConnectionAttemptStart(new List<IVpnEndpoint> { endpoint });
                    _logger.LogInformation("Creating new VpnConnectionAttempt");

                    var attempt = new VpnConnectionAttempt(
                        _loggerFactory.CreateLogger<VpnConnectionAttempt>(),
                        _connectionId,
                        endpoint,
                        _vpnServiceClient,
                        _client,
                        _eventSink,
                        AttemptTimeout,
                        Converters.ToGrpcObject(Place).Location.Name,
                        Cipher,
                        _networkLockSession.IsUnblockLanEnabled);

                    if (await attempt.ConnectAsync(cancellationToken, retryCount))
                    {
                        _logger.LogInformation("Connection attempt successful");

                        _networkLockSession.ConnectionAttemptSuccess(endpoint.Protocol);

                        _logger.LogInformation("Starting ACCD test");
                        // The returned task is not awaited, so the test keeps running while
                        // Success is returned.
                        _accdService.RunTestAsync(endpoint);

                        ConnectedEndpoint = endpoint;
                        return VpnConnectionResult.Success;
                    }

                    // Each failed endpoint is reported before moving on. The one-second pause does
                    // not take the token, so a cancel is seen only at the next pass or inside the
                    // next attempt, and the pause also follows the last endpoint.
                    _networkLockSession.ConnectionAttemptFail();

                    _logger.LogInformation("Connection attempt failed...");
                    await Task.Delay(1000);
                }

                if (isCancelled)
                {
                    _logger.LogInformation("Cancellation requested. Aborting connection.");
                    connectionResult = VpnConnectionResult.Cancelled;
                }
                else
                {
                    _logger.LogInformation("Failed to connect to all endpoints.");
                    connectionResult = VpnConnectionResult.NoEndpointLeft;
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation thrown by the refresh or by an attempt lands here. Unlike the
                // general error path, it does not call SoldavelManager.ConnectionEnd.
                _logger.LogInformation(e, "User cancelled connection attempt");
                _networkLockSession.ConnectionEnd();
                Disconnect();
                connectionResult = VpnConnectionResult.Cancelled;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error connecting");
                _networkLockSession.ConnectionEnd();
                Disconnect();
                // Closes the Soldavel record with ConnectionError, but _connectionId keeps its
                // value.
                _client.SoldavelManager.ConnectionEnd(_connectionId, DisconnectReason.ConnectionError, string.Empty);
                connectionResult = VpnConnectionResult.Error;
            }
            finally
            {
                _isConnecting = false;
            }

            // Reached by a cancelled or exhausted loop and by both catch blocks; Success and
            // NoEndpoint return before this line.
            _networkLockSession.ConnectionAttemptFail();
            return connectionResult;
        }

        /// <summary>
        /// The VPN service is told to disconnect first. Then the ACCD test is cancelled, and the
        /// Soldavel record is closed with the current _connectionId before it is reset to 0.
        /// </summary>
        public DisconnectReply Disconnect(DisconnectReason reason, string reasonDetails = "")
        {
            var r = Disconnect();

            _logger.LogInformation("Cancelling ACCD test");
            _accdService.CancelTest(reason);

            _logger.LogInformation($"SOLDAVEL: Connection end, {reason}");

            _client.SoldavelManager.ConnectionEnd(_connectionId, reason, reasonDetails);
            _connectionId = 0;
            return r;
        }

        /// <summary>
        /// Never throws: any exception from the gRPC call is logged and its message returned in
        /// ErrorMessage, so the catch blocks in ConnectAsync can call it without raising a second
        /// exception.
        /// </summary>
        private DisconnectReply Disconnect()
        {
            try
            {
                _logger.LogInformation("Attempting to disconnect");
                var result = _vpnServiceClient.Disconnect(new DisconnectRequest());
                // Maps the VPN service's Error field onto the app-service reply type.
                return new DisconnectReply { ErrorMessage = result.Error };
            }
            catch (Exception e)
            {
                var msg = "Error while disconnecting.";
                _logger.LogError(e, msg);
                return new DisconnectReply { ErrorMessage = e.Message };
            }
        }
    }
}
