/*
 * Relays diagnostic messages from the VPN service, and messages sent from this service, to a log
 * file and to subscribers of NewDiagnosticMessage. A clear from the VPN service, or an activation
 * change, starts a fresh log that opens with a header. The header is the enhanced diagnostic text
 * when the client is activated, and "Not Activated" otherwise. _syncRoot keeps header building and
 * clearing apart, and _stateChangeLock guards the activation flag.
 */
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.IO;
using BrabeZa.Common.Logging;
using BrabeZa.VpnService.Grpc;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using Xc;
using System;
using System.Threading.Tasks;
using DiagnosticsReply = BrabeZa.AppService.Grpc.DiagnosticsReply;
using DiagnosticsRequest = BrabeZa.AppService.Grpc.DiagnosticsRequest;

namespace BrabeZa.AppService.Implementation.Services
{
    public class VpnDiagnosticsService : IVpnDiagnosticsService
    {
        private readonly ILogger<VpnDiagnosticsService> _logger;
        private readonly ISharedLibLogEnhancer _sharedLibLogEnhancer;
        private readonly IDiagnosticLoggerService _diagnosticLoggerService;
        private readonly IWindowsClientAdapter _client;
        private readonly VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;
        private readonly IVpnServiceEventSink _vpnServiceEventSink;

        /// <summary>
        /// Last activation state seen, so Clear runs only when the state actually flips.
        /// </summary>
        private bool _isActivated;

        /// <summary>
        /// Serializes Clear with the header building in GetDiagnostics.
        /// </summary>
        private object _syncRoot = new object();
        private object _stateChangeLock = new object();

        public event Action<DiagnosticsReply> NewDiagnosticMessage;

        public VpnDiagnosticsService(ILogger<VpnDiagnosticsService> logger,
                                     IVpnServiceClientFactory vpnServiceClientFactory,
                                     ISharedLibLogEnhancer sharedLibLogEnhancer,
                                     IDiagnosticLoggerService diagnosticLoggerService,
                                     IVpnServiceEventSink vpnServiceEventSink,
                                     IXcClientManager xcClientManager)
        {
            if (xcClientManager == null)
            {
                throw new ArgumentNullException(nameof(xcClientManager));
            }

            _logger = logger;
            _sharedLibLogEnhancer = sharedLibLogEnhancer;
            _diagnosticLoggerService = diagnosticLoggerService;
            _vpnServiceClient = vpnServiceClientFactory.GetClient();
            _vpnServiceEventSink = vpnServiceEventSink;
            _client = xcClientManager.GetClient();

            _vpnServiceEventSink.NewDiagnosticsMessage += OnNewDiagnosticMessage;
            _client.ActivationStateChanged += OnActivationStateChanged;

            // The file name pattern holds a timestamp format down to fractions of a second.
            _diagnosticLoggerService.SetFile(new DiskLocation(DiskArea.Common, @"Logs\Lightway", "BrabeZa.Lightway.{0:yyyyMMdd_HHmmss.ffff}.log"));
        }

        #region Public

        public DiagnosticsReply GetDiagnostics(DiagnosticsRequest request)
        {
            _logger.LogDebug("Requesting full diagnostic logs");
            var vpnReply = _vpnServiceClient.GetDiagnostics(new VpnService.Grpc.DiagnosticsRequest());
            // The gRPC call runs outside the lock. Only building the header is serialized with
            // Clear.
            lock (_syncRoot)
            {
                var header = GetHeader();
                // Clear = true tells subscribers to replace what they hold with this full text.
                return new DiagnosticsReply { Message = header + vpnReply.Message, Clear = true };
            }
        }

        public void Send(string message)
        {
            _logger.LogWarning("Diagnostic message from AppService: " + message);
            _diagnosticLoggerService.Log(message);
            // Sent as a normal message without Clear, so subscribers append it.
            NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = message });
        }

        #endregion

        #region Private

        private void OnNewDiagnosticMessage(VpnService.Grpc.DiagnosticsReply vpnReply)
        {
            // A clear replaces the log and emits a header instead of forwarding the reply's
            // message.
            if (vpnReply.Clear)
            {
                Clear();
            }
            else
            {
                _diagnosticLoggerService.Log(vpnReply.Message);
                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = vpnReply.Message });
            }
        }

        private void Clear()
        {
            lock (_syncRoot)
            {
                _logger.LogDebug("Clearing out old diagnostic log");
                // The sequence is close the log, tell subscribers to clear, then log and emit the
                // header. Subscribers therefore see the header after the clear.
                _diagnosticLoggerService.Close();

                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Clear = true });

                var header = GetHeader();
                _diagnosticLoggerService.Log(header);
                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = header });
            }
        }

        private string GetHeader()
        {
            return _client.ActivationState() == ActivationState.Activated
                    ? _sharedLibLogEnhancer.GetDiagnostic()
                    : "Not Activated";
        }

        private void OnActivationStateChanged(ActivationState state, Reason reason)
        {
            // Only the Activated-after-not-activated change and the Disabled-after-activated
            // change trigger a clear. Repeated or other states are ignored.
            lock(_stateChangeLock)
            {
                if (!_isActivated && state == ActivationState.Activated)
                {
                    _isActivated = true;
                    // The clear runs on the thread pool, so it may finish after this handler
                    // returns. _syncRoot still serializes it with other clears.
                    Task.Run(() => Clear()); // SHARED-9867 - Do not block the current thread, or events won't get through.
                }
                else if (_isActivated && state == ActivationState.Disabled)
                {
                    _isActivated = false;
                    Task.Run(() => Clear()); // SHARED-9867 - Do not block the current thread, or events won't get through.
                }
            }
        }

        #endregion
    }
}
