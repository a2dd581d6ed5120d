/*
 * Runs a single VPN connection attempt against one endpoint and reports how it ended. ConnectAsync
 * records the start with SoldavelManager and subscribes to the event sink's state-change event. It
 * then sends a Connect request to the VPN service over gRPC and waits for state updates until one
 * is Connected, NotConnected or Disconnected, or until no update arrives within the timeout. Each
 * outcome, an exception included, is recorded with a matching AttemptEnd call, and the handler is
 * removed on every exit path. An instance can run ConnectAsync only once.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;
using ConnectRequest = BrabeZa.VpnService.Grpc.ConnectRequest;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;
using ConnectionStateReply = BrabeZa.VpnService.Grpc.ConnectionStateReply;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class VpnConnectionAttempt
    {
        /// <summary>
        /// In seconds; the constructor adds 3 to it for the default timeout.
        /// </summary>
        private const int _defaultTcpConnectionTimeout = 21;

        private readonly ILogger<VpnConnectionAttempt> _logger;
        private readonly uint _connectionId;
        private readonly IVpnEndpoint _endpoint;
        private readonly BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;
        private readonly IWindowsClientAdapter _client;
        private readonly IVpnServiceEventSink _eventSink;
        private readonly string _locationName;

        private readonly LightwayCipherParameter _cipher;
        private readonly bool _addLanRoutes;

        /// <summary>
        /// This limits the wait for each update, not the whole attempt: the loop starts a fresh
        /// wait after every non-terminal update, so an attempt can run longer than this value.
        /// </summary>
        private readonly TimeSpan _timeout;
        /// <summary>
        /// Returned by AttemptBegin and passed to every AttemptEnd call for this attempt.
        /// </summary>
        private uint _connectionAttemptId;

        /// <summary>
        /// Set on the first ConnectAsync call, so a second call on the same instance throws
        /// InvalidOperationException.
        /// </summary>
        private bool _isUsed = false;

        public VpnConnectionAttempt(
            ILogger<VpnConnectionAttempt> logger,
            uint connectionId,
            IVpnEndpoint endpoint,
            BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient vpnServiceClient,
            IWindowsClientAdapter client,
            IVpnServiceEventSink eventSink,
            TimeSpan? timeout,
            string locationName,
            LightwayCipherParameter cipher = LightwayCipherParameter.Unknown,
            bool addLanRoutes = false
        )
        {
            _logger = logger;
            _connectionId = connectionId;
            _endpoint = endpoint;
            _vpnServiceClient = vpnServiceClient;
            _client = client;
            _eventSink = eventSink;
            _locationName = locationName;

            _cipher = cipher;
            _addLanRoutes = addLanRoutes;

            // A null timeout falls back to 21 + 3 = 24 seconds.
            _timeout = timeout ?? TimeSpan.FromSeconds(_defaultTcpConnectionTimeout + 3);
        }

        public async Task<bool> ConnectAsync(CancellationToken cancellationToken = default(CancellationToken), int retryCount = 0)
        {
            if (_isUsed)
                throw new InvalidOperationException("Should not reuse attempts");

            _isUsed = true;

            ConnectionStateReply connectionStateReply = null;

            // Starts at zero. The handler releases it once per state update, and that release is
            // what wakes the wait loop.
            var updateReceived = new SemaphoreSlim(0);

            bool connectSuccess = false;

            _logger.LogInformation("SOLDAVEL: Attempt begin for endpoint " + _endpoint.IP);
            _connectionAttemptId = _client.SoldavelManager.AttemptBegin(_connectionId, _endpoint);

            // Keeps only the most recent reply. If several updates arrive before the loop wakes,
            // the semaphore counts each one, so the loop may inspect the same latest reply more
            // than once.
            Action<ConnectionStateReply> handler = (reply) =>
            {
                connectionStateReply = reply;
                updateReceived.Release();
            };

            // Subscribed before Connect is sent, so state changes raised in response to the
            // request are not missed.
            _eventSink.VpnConnectionStateChanged += handler;

            try
            {
                _vpnServiceClient.Connect(
                    new ConnectRequest()
                    {
                        Endpoint = _endpoint.ToGrpcObject(),
                        Options = new VpnOptions(),
                        RetryCount = retryCount,
                        Description = _locationName,
                        Cipher = _cipher.ToVpnGrpcObject(),
                        AddLanRoutes = _addLanRoutes
                    });

                bool finished = false;

                while (!finished)
                {
                    // Returns false once the timeout passes with no update. A cancelled token
                    // makes WaitAsync throw OperationCanceledException, which the catch below
                    // records as InternalStateError.
                    if (await updateReceived.WaitAsync((int)_timeout.TotalMilliseconds, cancellationToken))
                    {
                        // Only NotConnected (or Disconnected) and Connected end the attempt. Other
                        // states, or a reply with no state, keep waiting.
                        switch (connectionStateReply.State?.Status)
                        {
                            case ConnectionState.Types.Status.NotConnected:
                            case ConnectionState.Types.Status.Disconnected:
                                finished = true;
                                _logger.LogInformation($"SOLDAVEL: Attempt end, {AttemptResult.ProviderExited}");
                                _client.SoldavelManager.AttemptEnd(_connectionAttemptId, AttemptResult.ProviderExited, 0, string.Empty);
                                break;
                            case ConnectionState.Types.Status.Connected:
                                finished = true;
                                connectSuccess = true;
                                _logger.LogInformation($"SOLDAVEL: Attempt end, {AttemptResult.Connected}");
                                _client.SoldavelManager.AttemptEnd(_connectionAttemptId, AttemptResult.Connected, 0, string.Empty);
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        // No update within the timeout (24 seconds by default) ends the attempt as
                        // TotalTimeout, and ConnectAsync returns false.
                        finished = true;
                        _logger.LogInformation($"SOLDAVEL: Attempt end, {AttemptResult.TotalTimeout}");
                        _client.SoldavelManager.AttemptEnd(_connectionAttemptId, AttemptResult.TotalTimeout, 0, string.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogInformation($"Connection attempt end, {e}");
                _logger.LogInformation($"SOLDAVEL: Attempt end, {AttemptResult.InternalStateError}");
                _client.SoldavelManager.AttemptEnd(_connectionAttemptId, AttemptResult.InternalStateError, 0, string.Empty);
                // Rethrown after the end is recorded, so callers get the exception instead of a
                // false result.
                throw;
            }
            finally
            {
                // Removed on every exit path, so the sink stops calling into a finished attempt.
                _eventSink.VpnConnectionStateChanged -= handler;
            }

            return connectSuccess;
        }
    }
}
