/*
 * Gathers diagnostic text for the app. Messages from the VPN service are written to the diagnostic
 * log and raised again through NewDiagnosticMessage. GetDiagnostics returns the VPN service's full
 * log behind a header. Clear restarts the log whenever activation changes edge or the VPN service
 * asks for a clear. Logging is switched on or off from the EnableLogging setting at startup and on
 * each change, and SendSystemDiagnostics writes driver, adapter, process, antivirus and
 * firewall-filter checks to the log only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Management;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    public class VpnDiagnosticsService : IVpnDiagnosticsService
    {
        private readonly ILogger<VpnDiagnosticsService> _logger;
        private readonly ISharedLibLogEnhancer _sharedLibLogEnhancer;
        private readonly IDiagnosticLoggerService _diagnosticLoggerService;
        private readonly VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;
        private readonly SystemService.Grpc.SystemService.SystemServiceClient _systemServiceClient;
        private readonly VpnService.Grpc.IVpnServiceEventSink _vpnServiceEventSink;
        private readonly IWmiService _wmiService;
        private readonly IParameterService _parameterService;
        private readonly IWindowsClientAdapter _client;
        /// <summary>
        /// Tracks the last activation edge seen, so repeated Activated or NotActivated events
        /// trigger only one log reset each.
        /// </summary>
        private bool _isActivated;
        /// <summary>
        /// Held by GetDiagnostics and Clear, so a header is never built while the log is being
        /// closed and rewritten.
        /// </summary>
        private object _syncRoot = new object();
        /// <summary>
        /// Guards _isActivated so two activation events cannot both see the same old value.
        /// </summary>
        private object _stateChangeLock = new object();
        /// <summary>
        /// ParametersChanged arrives on thread-pool tasks, so calls can overlap. The lock stops
        /// SetLogging calls from running at the same time but does not fix their order.
        /// </summary>
        private object _parameterLock = new object();
        /// <summary>
        /// Raised either with Message text or with only Clear set, as Clear() does before it sends
        /// the new header.
        /// </summary>
        public event Action<DiagnosticsReply> NewDiagnosticMessage;

        public VpnDiagnosticsService(
            ILogger<VpnDiagnosticsService> logger,
            VpnService.Grpc.IVpnServiceClientFactory vpnServiceClientFactory,
            ISharedLibLogEnhancer sharedLibLogEnhancer,
            IDiagnosticLoggerService diagnosticLoggerService,
            VpnService.Grpc.IVpnServiceEventSink vpnServiceEventSink,
            IXcClientManager xcClientManager,
            IWmiService wmiService,
            IParameterService parameterService,
            SystemService.Grpc.ISystemServiceClientFactory systemServiceClientFactory)
        {
            if (xcClientManager == null) throw new ArgumentNullException(nameof(xcClientManager));

            _logger = logger;
            _sharedLibLogEnhancer = sharedLibLogEnhancer;
            _diagnosticLoggerService = diagnosticLoggerService;
            _vpnServiceClient = vpnServiceClientFactory.GetClient();
            _systemServiceClient = systemServiceClientFactory.GetClient();
            _vpnServiceEventSink = vpnServiceEventSink;
            _wmiService = wmiService;
            _parameterService = parameterService;
            _client = xcClientManager.GetClient();

            _vpnServiceEventSink.NewDiagnosticsMessage += OnNewDiagnosticMessage;
            _client.ActivationStateChanged += OnActivationStateChanged;
            _parameterService.ParametersChanged += OnParametersChanged;

            // The parameter list is a union by case with the defaults, so exactly one
            // EnableLogging entry exists and Single finds it.
            _diagnosticLoggerService.SetLogging(_parameterService.GetParameter(ParameterName.EnableLogging).EnableLogging);
        }

        private void OnParametersChanged(IEnumerable<Parameter> parameters)
        {
            lock (_parameterLock)
            {
                // Events carry only the parameters that were set, so a change without
                // EnableLogging leaves the logger as it is.
                var enableLogging = parameters.FirstOrDefault(x => x.ParameterCase == Parameter.ParameterOneofCase.EnableLogging);
                if (enableLogging == null) return;

                // Reads the EnableLogging entry's value, the same field the constructor reads.
                var shouldEnableLogging = enableLogging.EnableLogging;
                _diagnosticLoggerService.SetLogging(shouldEnableLogging);
            }
        }

        public DiagnosticsReply GetDiagnostics(DiagnosticsRequest request)
        {
            _logger.LogDebug("Requesting full diagnostic logs");

            // The remote call is made before taking _syncRoot, so a slow VPN service does not hold
            // up Clear.
            var vpnReply = _vpnServiceClient.GetDiagnostics(new VpnService.Grpc.DiagnosticsRequest());

            lock (_syncRoot)
            {
                var header = GetHeader();
                // Header and VPN text are joined with no separator, unlike Clear, which puts a
                // newline between the header and the adapter data.
                return new DiagnosticsReply
                {
                    Message = header + vpnReply.Message,
                    Clear = true
                };
            }
        }

        /// <summary>
        /// Every message goes to the app log at warning level and to the diagnostic log. Passing
        /// sendToUi as false keeps it out of NewDiagnosticMessage, as every system dump message
        /// does.
        /// </summary>
        public void Send(string message, bool sendToUi = true)
        {
            _logger.LogWarning("Diagnostic message from AppService: " + message);
            _diagnosticLoggerService.Log(message);

            if (sendToUi)
            {
                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = message });
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _logger.LogDebug("Clearing out old diagnostic log");
                // The old log is closed first. Listeners then get a Clear reply, the log gets the
                // header plus adapter data, and listeners get only the header.
                _diagnosticLoggerService.Close();
                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Clear = true });

                var header = GetHeader();
                var networkAdapters = _sharedLibLogEnhancer.GetNetworkAdapterDiagnostics();
                _diagnosticLoggerService.Log(header + "\n" + networkAdapters);

                NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = header });
            }
        }

        public void SendSystemDiagnostics()
        {
            // Checks run in a fixed order and each writes its own lines. Only DumpFilters makes a
            // remote call, and it runs last.
            DumpDriverServiceInfo("brabeza-pkf", "lightway turbo");
            DumpDriverServiceInfo("brabezatun", "wintun");
            DumpNetworkAdapterInfo("BrabeZa TUN Driver", "wintun");
            DumpDriverServiceInfo("tapbrabeza", "tap");
            DumpNetworkAdapterInfo("BrabeZa TAP Driver", "tap");
            DumpDriverServiceInfo("brabeza-ovpn-dco", "openvpn dco");
            DumpNetworkAdapterInfo("OpenVPN Data Channel Offload for BrabeZa", "openvpn dco");
            DumpVpnProcesses("lightway");
            DumpVpnProcesses("openvpn");
            DumpVpnProcesses("lightway-client");
            DumpAvProducts();
            Send(_sharedLibLogEnhancer.GetNetworkAdapterDiagnostics(), false);
            DumpFilters();
        }

        private string GetHeader()
        {
            // Any state other than Activated, not only NotActivated, yields the plain text header.
            if (_client.ActivationState() != ActivationState.Activated)
            {
                return "Not Activated";
            }
            return _sharedLibLogEnhancer.GetDiagnostic();
        }

        /// <summary>
        /// Reacts only to transitions: Activated while not activated, or NotActivated while
        /// activated; other states are ignored.
        /// </summary>
        private void OnActivationStateChanged(ActivationState state, Reason reason) 
        {
            // Example: Activated, Activated, NotActivated clears the log twice, once per edge.
            // Clear runs on the thread pool, so this handler does not wait on _syncRoot.
            lock (_stateChangeLock)
            {
                if (!_isActivated && state == ActivationState.Activated)
                {
                    _isActivated = true;
                    Task.Run(() =>
                    {
                        Clear();
                    });
                }
                else if (_isActivated && state == ActivationState.NotActivated)
                {
                    _isActivated = false;
                    Task.Run(() =>
                    {
                        Clear();
                    });
                }
            }
        }

        private void OnNewDiagnosticMessage(VpnService.Grpc.DiagnosticsReply vpnReply)
        {
            // Here Clear runs synchronously on the event's thread, unlike the activation path.
            if (vpnReply.Clear)
            {
                // we don't know how to clear the logs, so we will just make a new ones
                Clear();
                return;
            }
            _diagnosticLoggerService.Log(vpnReply.Message);
            
            NewDiagnosticMessage?.Invoke(new DiagnosticsReply { Message = vpnReply.Message });
        }

        private void DumpDriverServiceInfo(string serviceName, string stringToLog)
        {
            var isDriverServiceRunning = _wmiService.IsDriverServiceRunning(serviceName);
            // The nullable result separates a missing service (null) from a stopped one (false).
            // For example, null gives the does-not-exist warning.
            var responseString = isDriverServiceRunning == null ?
                $"Warning: driver service for {stringToLog} does not exist!" :
                $"Driver service for {stringToLog} is {(isDriverServiceRunning.Value ? "running" : "not running!")}";

            Send(responseString, false);
        }

        private void DumpNetworkAdapterInfo(string networkAdapterName, string stringToLog)
        {
            var isNetworkAdapterEnabled = _wmiService.IsNetworkAdapterEnabled(networkAdapterName);
            var responseString =
                $"Network adapter for {stringToLog} is {(isNetworkAdapterEnabled ? "enabled" : "disabled")}";

            Send(responseString, false);
        }

        private void DumpVpnProcesses(string name)
        {
            // Nothing is written when no process of that name is running. With three found, the
            // line reads "There are 3 lightway processes still running".
            var processes = Process.GetProcessesByName(name);
            if (processes.Any()) Send($"There are {processes.Length} {name} processes still running", false);
        }

        private void DumpAvProducts()
        {
            var avList = _wmiService.GetAvProducts();
            foreach (var av in avList)
            {
                // Only an exact match of that name is skipped; every other product gets its own
                // line.
                if (av == "Windows Defender") continue;
                Send("AV product found: " + av, false);
            }
        }

        private void DumpFilters()
        {
            Send("Checking for firewal filters...", false);
            var filter = _systemServiceClient.GetInterferingFilterLogs(new Google.Protobuf.WellKnownTypes.Empty());
            // A failed call is reported, and whatever Logs text came back is still sent, as an
            // empty string if null.
            if (filter.Error != SystemService.Grpc.WindowsError.ErrorSuccess)
            {
                Send($"Failed to get interfering logs with error {filter.Error}", false);
            }
            Send(filter.Logs ?? string.Empty, false);
        }
    }
}
