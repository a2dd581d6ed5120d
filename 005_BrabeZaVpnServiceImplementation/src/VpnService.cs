/*
 * Serves the VPN gRPC API by passing calls on to the connection handler and the log collector.
 * Unary calls turn the handler's result, or a caught exception, into a reply whose Error string is
 * empty on success. The two streaming calls give AsyncStreamWrapper delegates that subscribe to
 * and unsubscribe from an event, plus a write callback that sends each raised value to the client.
 * The connection-state stream also passes a delegate that returns the handler's current state, and
 * the diagnostics stream passes one that returns null.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.Services.Common;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace BrabeZa.VpnService.Implementation
{
    public class VpnService : Grpc.VpnService.VpnServiceBase, IVpnService
    {
        private readonly IVpnServiceHandler _vpnServiceHandler;
        private readonly ILogCollector _logCollector;

        private readonly ILogger<VpnService> _logger;

        public VpnService(
            IVpnServiceHandler vpnServiceHandler,
            ILogCollector logCollector,
            ILogger<VpnService> logger)
        {
            _vpnServiceHandler = vpnServiceHandler;
            _logCollector = logCollector;
            _logger = logger;

            _logger.LogInformation("VpnService Implementation initialized");
        }

        /// <summary>
        /// The RPC itself never faults. The handler's error string, or the exception message with a
        /// prefix, goes back in Error, and an empty Error means the handler accepted the request.
        /// </summary>
        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Connect called");

            string error;
            try
            {
                error = _vpnServiceHandler.Connect(request);
            }
            catch (Exception e)
            {
                error = "Error: Exception caught in Connect: " + e.Message;
                _logger.LogError(e, error);
            }

            return Task.FromResult(new ConnectReply
            {
                Error = error
            });
        }

        /// <summary>
        /// Uses the same pattern as Connect. An empty Error only means the connector accepted the
        /// request, because the handler frees its connection slot later, when a disconnected state
        /// arrives.
        /// </summary>
        public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Disconnect called");
            
            string error;
            try
            {
                error = _vpnServiceHandler.Disconnect();
            }
            catch (Exception e)
            {
                error = "Error: Exception attempting to disconnect: " + e.Message;
                _logger.LogError(e, error);
            }

            return Task.FromResult(new DisconnectReply
            {
                Error = error
            });
        }

        /// <summary>
        /// On failure the reply carries a fixed Error text and no Message. The exception details go
        /// only to the log.
        /// </summary>
        public override Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context)
        {
            try
            {
                return Task.FromResult(new DiagnosticsReply
                {
                    Message = _logCollector.GetDiagnosticsLog()
                });
            }
            catch (Exception e)
            {
                var error = "Exception getting diagnostic log";
                _logger.LogError(e, error);

                return Task.FromResult(new DiagnosticsReply
                {
                    Error = error
                });
            }
        }

        public override async Task GetDiagnosticsStream(DiagnosticsRequest request, IServerStreamWriter<DiagnosticsReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetDiagnosticsStream));
            await wrapper.WrapAsync<LogMessage>(_logger,
                handler => _logCollector.NewLogLine += handler,
                handler => _logCollector.NewLogLine -= handler,
                () => null,
                async msg => await responseStream.WriteAsync(new DiagnosticsReply {Message = msg.Message ?? "", Clear = msg.Clear})
            );
        }

        /// <summary>
        /// Reads the handler's LastStateChange property without taking the handler's lock, so a
        /// state change can race with this read.
        /// </summary>
        public override Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request, ServerCallContext context)
        {
            var connectionStateReply = new ConnectionStateReply
            {
                State = _vpnServiceHandler.LastStateChange
            };
            _logger.LogDebug($"API: Getting state {connectionStateReply.State.Status} and reason {connectionStateReply.State.Reason}");
            return Task.FromResult(connectionStateReply);
        }

        public override async Task GetConnectionStateStream(ConnectionStateRequest request, IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetConnectionStateStream));
            await wrapper.WrapAsync<ConnectionState>(_logger,
                handler => _vpnServiceHandler.ConnectionStateChanged += handler,
                handler => _vpnServiceHandler.ConnectionStateChanged -= handler,
                () => _vpnServiceHandler.LastStateChange,
                async connectionState =>
                {
                    _logger.LogInformation($"Connection state updated to {connectionState.Status}, reason: {connectionState.Reason}, writing to connection state stream");
                    await responseStream.WriteAsync(new ConnectionStateReply { State = connectionState });
                }
            );
        }

        /// <summary>
        /// The loop has no exit condition, and Task.Delay is given no cancellation token. The call
        /// ends only when WriteAsync or the delay throws.
        /// </summary>
        public override async Task Pings(VpnPingRequest request, IServerStreamWriter<VpnPingReply> responseStream, ServerCallContext context)
        {
            while (true)
            {
                await responseStream.WriteAsync(new VpnPingReply
                {
                    Message = "Scheduled ping from VpnService"
                });

                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// Writes an error-level log entry and returns an empty reply, which lets a client trigger
        /// the error-logging path on demand.
        /// </summary>
        public override Task<GenerateErrorReply> GenerateError(Empty request, ServerCallContext context)
        {
            _logger.LogError("Manually created error test");

            return Task.FromResult(new GenerateErrorReply
            {
            });
        }
    }
}
