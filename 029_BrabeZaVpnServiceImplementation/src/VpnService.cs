/*
 * Exposes the VPN service's remote calls by forwarding each one to an injected handler or log
 * collector and wrapping the result in a reply message. Connect and Disconnect turn the handler's
 * returned string, or an exception's message, into the reply's Error field, so callers read
 * failures from the reply rather than from a faulted call. The two stream methods subscribe to an
 * event on the log collector or handler and write one reply per raised item. GetConnectionState
 * returns the handler's last recorded state on demand. Pings, Ping and GenerateError do not touch
 * the handler.
 */
using System.Threading.Tasks;
using BrabeZa.Common.Logging;
using Microsoft.Extensions.Logging;
using BrabeZa.Common.Threading;
using BrabeZa.Services.Common;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace BrabeZa.VpnService.Implementation
{
    public class VpnService : Grpc.VpnService.VpnServiceBase, IVpnService
    {
        /// <summary>
        /// Holds the connect and disconnect logic plus the last connection state and its change
        /// event, and is used by both the unary and streaming state calls.
        /// </summary>
        private readonly IVpnServiceHandler _vpnServiceHandler;
        /// <summary>
        /// Source of both the full diagnostics log and the NewLogLine event used for streaming.
        /// </summary>
        private readonly ILogCollector _logCollector;
        private readonly ILogger<VpnService> _logger;

        public VpnService(IVpnServiceHandler vpnServiceHandler, ILogCollector logCollector, ILogger<VpnService> logger)
        {
            _vpnServiceHandler = vpnServiceHandler;
            _logCollector = logCollector;
            _logger = logger;

            _logger.LogInformation("VpnService Implementation initialized");
        }

        /// <summary>
        /// Whatever string the handler returns is passed through unchanged as Error and logged as
        /// the return message, so the handler decides what a success value looks like.
        /// </summary>
        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Connect called");

            string error;
            try
            {
                error = _vpnServiceHandler.Connect(request);
                _logger.LogInformation("Return Message: " + error);
            }
            catch (System.Exception ex)
            {
                // Exceptions from the handler are folded into the reply text with a fixed prefix,
                // and the call still completes normally.
                error = "Error: Exception caught in Connect: " + ex.Message;

                _logger.LogError(ex, error);
            }

            return Task.FromResult(new ConnectReply
            {
                Error = error
            });
        }

        public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Disconnect called");

            string error;
            try
            {
                error = _vpnServiceHandler.Disconnect();
                _logger.LogInformation("Return Message: " + error);
            }
            catch (System.Exception ex)
            {
                error = "Error: Exception attempting to disconnect: " + ex.Message;

                _logger.LogError(ex, error);
            }

            return Task.FromResult(new DisconnectReply
            {
                Error = error
            });
        }

        /// <summary>
        /// On success only Message is set; on failure only Error is set, with fixed text that
        /// leaves out the exception's message, which goes to the log instead.
        /// </summary>
        public override Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context)
        {
            try
            {
                var diagnosticsLog = _logCollector.GetDiagnosticsLog();

                return Task.FromResult(new DiagnosticsReply
                {
                    Message = diagnosticsLog
                });
            }
            catch (System.Exception ex)
            {
                var error = "Exception getting diagnostic log";
                _logger.LogError(ex, error);
                return Task.FromResult(new DiagnosticsReply
                {
                    Error = error
                });
            }
        }

        public override async Task GetDiagnosticsStream(DiagnosticsRequest request,
            IServerStreamWriter<DiagnosticsReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetDiagnosticsStream));
            // keep method running until cancellation or exception
            await wrapper.WrapAsync<LogMessage>(_logger, 
                x => _logCollector.NewLogLine += x, 
                x => _logCollector.NewLogLine -= x,
                () => null,
                async msg => await responseStream.WriteAsync(new DiagnosticsReply
                {
                    Message = msg.Message ?? "",
                    Clear = msg.Clear
                }));
        }

        public override Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request,
            ServerCallContext context)
        {
            // Reads the handler's cached state rather than querying the connection, so it shows
            // the most recent change the handler recorded.
            var connectionStateReply = new ConnectionStateReply() {State = _vpnServiceHandler.LastStateChange};
            _logger.LogDebug(
                $"API: Getting state {connectionStateReply.State.Status} and reason {connectionStateReply.State.Reason}");
            return Task.FromResult(connectionStateReply);
        }


        public override async Task GetConnectionStateStream(ConnectionStateRequest request, 
            IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetConnectionStateStream));
            // keep method running until cancellation or exception
            await wrapper.WrapAsync(_logger,
                x => _vpnServiceHandler.ConnectionStateChanged += x,
                x => _vpnServiceHandler.ConnectionStateChanged -= x,
                () => _vpnServiceHandler.LastStateChange,
                async connectionState =>
                {
                    _logger.LogInformation($"Connection state updated to {connectionState.Status}, reason: {connectionState.Reason}, writing to connection state stream");
                    await responseStream.WriteAsync(new ConnectionStateReply
                    {
                        State = connectionState
                    });
                });
        }

        public override async Task Pings(VpnPingRequest request, IServerStreamWriter<VpnPingReply> responseStream, ServerCallContext context)
        {
            // The loop has no exit of its own, so the method ends only when WriteAsync throws;
            // until then one ping goes out roughly every second.
            while (true)
            {
                await responseStream.WriteAsync(new VpnPingReply
                {
                    Message = "Scheduled ping from VpnService"
                });
                await Task.Delay(1000);
            }
        }

        public override Task<VpnPingReply> Ping(VpnPingRequest request, ServerCallContext context)
        {
            // The request message is only logged, and the reply text is fixed.
            _logger.LogInformation("Ping request with message : " + request.Message);
            return Task.FromResult(new VpnPingReply
            {
                Message = "Hello from the VpnService"
            });
        }

        public override Task<GenerateErrorReply> GenerateError(Empty request, ServerCallContext context)
        {
            // Writes an error entry to the log and returns an empty reply, so the caller sees no
            // failure.
            _logger.LogError("Manually created error test");
            return Task.FromResult(new GenerateErrorReply());
        }
    }
}
