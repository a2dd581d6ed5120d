/*
 * Wraps the Xc Soldavel manager of whichever client is currently bound. Its session, connection,
 * attempt, log, ACCD and link calls return 0, false, a null result or nothing until that client
 * reports Activated. SwitchClient rebinds and clears the initialised state. Activation then runs
 * Initialize, which gathers network details and parameters, calls Init on the wrapped manager and
 * starts a periodic event-sending loop. EnableSoldavel changes go to the system service at once
 * and, after initialisation, also to the wrapped manager, as do SplitTunnelMode changes. A shared
 * lock orders these changes against Initialize.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel
{
    public class SoldavelManager : ISoldavelManager
    {
        #region Fields
        /// <summary>
        /// Prepended to the location names of DIP places and endpoints, so a location "Paris" is
        /// reported as "DIP - Paris".
        /// </summary>
        private const string _dipPrefix = "DIP - ";

        private readonly ISystemServiceClientFactory _systemServiceClientFactory;
        private readonly IParameterService _parameterService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly ILogger<SoldavelManager> _logger;
        /// <summary>
        /// Default wait between passes of the event-sending loop.
        /// </summary>
        private readonly TimeSpan _soldavelLoopDelay = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Manager of the currently bound client, which stays null until the first SwitchClient.
        /// </summary>
        private Xc.Soldavel.IManager _xcManager;
        /// <summary>
        /// Set only by Initialize and cleared by SwitchClient. The session, connection, attempt,
        /// log, ACCD and link methods, the parameter handler and the send loop all check it before
        /// using _xcManager.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Token source of the running send loop. It is cancelled on a client switch and when a new
        /// loop starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Serialises parameter-change handling against Initialize, so a change to EnableSoldavel
        /// cannot slip in between reading the parameters and calling Init.
        /// </summary>
        private object _parameterLock = new object();
        #endregion

        #region
        public SoldavelManager(ISystemServiceClientFactory systemServiceClientFactory, IParameterService parameterService, IBuildConfigurationHelper buildConfigurationHelper, ILogger<SoldavelManager> logger)
        {
            _systemServiceClientFactory = systemServiceClientFactory;
            _parameterService = parameterService;
            _buildConfigurationHelper = buildConfigurationHelper;
            _logger = logger;

            // Applies the current EnableSoldavel value at construction so the system service is told
            // right away. _initialized is still false here, so no Xc manager is touched.
            var parameters = _parameterService.GetParameters(new List<ParameterName> { ParameterName.EnableSoldavel });
            OnParametersChanged(parameters);

            _parameterService.ParametersChanged += OnParametersChanged;
        }
        #endregion

        #region IManager Implementation

        #region Session
        /// <summary>
        /// These setters forward as soon as a client is bound, even before Initialize has run.
        /// While _xcManager is null the value is dropped and not kept for later.
        /// </summary>
        public bool Enabled { set { if (_xcManager != null) { _xcManager.Enabled = value; } } } // all other settings are write-only for Wpf
        public bool BatteryOptimisationEnabled { set { if (_xcManager != null) { _xcManager.BatteryOptimisationEnabled = value; } } }
        public int BatteryChargePercentage { set { if (_xcManager != null) { _xcManager.BatteryChargePercentage = value; } } }
        public bool DeviceIdleState { set { if (_xcManager != null) { _xcManager.DeviceIdleState = value; } } }
        public string ExperimentName { set { if (_xcManager != null) { _xcManager.ExperimentName = value; } } }
        public NetworkLockState NetworkLockState { set { if (_xcManager != null) { _xcManager.NetworkLockState = value; } } }
        public NetworkReachabilityState NetworkReachabilityState { set { if (_xcManager != null) { _xcManager.NetworkReachabilityState = value; } } }
        public SplitTunnelingMode SplitTunnelingMode { set { if (_xcManager != null) { _xcManager.SplitTunnelingMode = value; } } }
        public string DnsConfigMethod { set { if (_xcManager != null) { _xcManager.DnsConfigMethod = value; } } }

        /// <summary>
        /// Read through to the bound manager, and null while no client has been bound.
        /// </summary>
        public string CurrentSessionId { get => _xcManager?.CurrentSessionId; }
        public string CurrentConnectionId { get => _xcManager?.CurrentConnectionId; }
        public string CurrentAttemptId { get => _xcManager?.CurrentAttemptId; }

        public void Init(bool enabled, NetworkLockState networkLockState, bool batteryOptimisationEnabled, int batteryChargePercentage, bool deviceIdleEnabled, SplitTunnelingMode stMode, NetworkType nwType, string nwIdentifier, NetworkReachabilityState nwReachability, string deviceBrand, string dnsConfigMethod)
        {
            // The wrapped manager cannot be initialised through this wrapper. This class calls
            // Init itself in Initialize, using values it gathers on its own.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Rebinds to a new client. Reporting pauses until that client reports
        /// Activated. newClient must not be null, and oldClient may be null on the first
        /// switch.
        /// </summary>
        public void SwitchClient(IClient oldClient, IClient newClient)
        {
            // Cleared first, so calls that arrive during the switch get the uninitialised defaults
            // instead of reaching the new manager before Initialize has run on it.
            _initialized = false;
            if (oldClient != null)
            {
                oldClient.ActivationStateChanged -= ClientActivationStateChanged;
                oldClient.SoldavelEvent -= OnClientAdapterSoldavelEvent;
            }

            // Stops the current send loop. A new loop starts only when Initialize runs for the new
            // client.
            _cancellationTokenSource?.Cancel();

            _xcManager = newClient.SoldavelManager;

            newClient.ActivationStateChanged += ClientActivationStateChanged;
            newClient.SoldavelEvent += OnClientAdapterSoldavelEvent;

            // Replays the new client's current state, so a client that is already Activated
            // initialises at once instead of waiting for a change event.
            ClientActivationStateChanged(newClient.ActivationState(), Reason.Client_CALL_SUCCESSFUL);
        }

        public uint SessionBegin(ConnectReason reason, IPlace p)
        {
            /* "place" parameters can be actual locations or virtual places
             * The XvPlace class propagates the actual location name to Soldavel */
            XvPlace place = p as XvPlace;
            if (place != null)
            {
                // An XvPlace is reported by its prefixed location name, and
                // SessionBeginWithDetails then makes the initialised check.
                return SessionBeginWithDetails(reason, _dipPrefix + place.LocationName);
            }

            if (!_initialized)
            {
                return 0;
            }

            return _xcManager.SessionBegin(reason, p);
        }

        public uint SessionBeginWithDetails(ConnectReason reason, string locationName)
        {
            if (!_initialized)
            {
                return 0;
            }

            return _xcManager.SessionBeginWithDetails(reason, locationName);
        }

        public bool SessionEnd(uint sessionId)
        {
            if (!_initialized)
            {
                return false;
            }

            return _xcManager.SessionEnd(sessionId);
        }
        #endregion

        #region Connection
        public uint ConnectionBegin(uint sessionId, ConnectReason reason, IPlace p, ConnectionMethod connectionMethod)
        {
            /* "place" parameters can be actual locations or virtual places
             * The XvPlace class propagates the actual location name to Soldavel */
            XvPlace place = p as XvPlace;
            if (place != null)
            {
                // Same routing as SessionBegin: an XvPlace goes by its prefixed name through
                // ConnectionBeginWithDetails, which holds the initialised check.
                return ConnectionBeginWithDetails(sessionId, reason, _dipPrefix + place.LocationName, connectionMethod);
            }

            if (!_initialized)
            {
                return 0;
            }

            return _xcManager.ConnectionBegin(sessionId, reason, p, connectionMethod);
        }

        public uint ConnectionBeginWithDetails(uint sessionId, ConnectReason reason, string locationName, ConnectionMethod method)
        {
            if (!_initialized)
            {
                return 0;
            }

            return _xcManager.ConnectionBeginWithDetails(sessionId, reason, locationName, method);
        }

        public bool ConnectionEnd(uint connectionId, DisconnectReason reason, string logs)
        {
            if (!_initialized)
            {
                return false;
            }

            return _xcManager.ConnectionEnd(connectionId, reason, logs);
        }
        #endregion

        #region Attempt
        public uint AttemptBegin(uint connectionId, IVpnEndpoint ep)
        {
            /* endpoint parameters can be actual endpoints or endpoint wrappers
             * these classes propagate the actual location name to Soldavel */
            switch (ep)
            {
                // A bare DipEndpoint reports its own host, port and protocol together with the
                // prefixed location name.
                case DipEndpoint dipEndpoint:
                    return AttemptBeginWithDetails(connectionId, dipEndpoint.Host, _dipPrefix + dipEndpoint.LocationName, dipEndpoint.Port, dipEndpoint.Protocol);
                case VpnEndpointWrapper endpointWrapper:
                    // The prefixed name is built from the inner endpoint but used only when that
                    // inner endpoint is a DipEndpoint. Otherwise the unprefixed name is passed.
                    var isDipEndpoint = endpointWrapper.Endpoint is DipEndpoint;
                    var locationName = _dipPrefix + endpointWrapper.Endpoint.LocationName;
                    if (endpointWrapper.IsUsingPkf)
                    {
                        // With IsUsingPkf the wrapper's own host, port and LocationName are
                        // reported, and the protocol follows the tunnel count. For example, 2
                        // tunnels give LightwayDouble and 1 gives Lightway.
                        var protocol = endpointWrapper.NumberOfTunnels > 1 ? VpnProtocol.LightwayDouble : VpnProtocol.Lightway;
                        return AttemptBeginWithDetails(connectionId, endpointWrapper.Host, isDipEndpoint ? locationName : endpointWrapper.LocationName, endpointWrapper.Port, protocol);
                    }
                    else
                    {
                        // Without IsUsingPkf, host, port and protocol come from the inner
                        // endpoint, and so does its location name unless it is a DIP endpoint.
                        return AttemptBeginWithDetails(connectionId, endpointWrapper.Endpoint.Host, isDipEndpoint ? locationName : endpointWrapper.Endpoint.LocationName,
                        endpointWrapper.Endpoint.Port, endpointWrapper.Endpoint.Protocol);
                    }
                default:
                    if (!_initialized)
                    {
                        return 0;
                    }

                    // Any other endpoint type goes to the manager unchanged, but only after
                    // initialisation.
                    return _xcManager.AttemptBegin(connectionId, ep);
            }
        }

        public uint AttemptBeginWithDetails(uint connectionId, string hostname, string locationName, ushort port, VpnProtocol protocol)
        {
            if (!_initialized)
            {
                return 0;
            }

            return _xcManager.AttemptBeginWithDetails(connectionId, hostname, locationName, port, protocol, VpnObfuscationMethod.None);
        }

        public uint AttemptBeginWithDetails(uint connectionId, string hostname, string locationName, ushort port, VpnProtocol protocol, VpnObfuscationMethod obfuscation)
        {
            if (!_initialized)
            {
                return 0;
            }
            return _xcManager.AttemptBeginWithDetails(connectionId, hostname, locationName, port, protocol, obfuscation);
        }

        public bool AttemptEnd(uint attemptId, AttemptResult result, int firstPacketTimeMs, string logs)
        {
            if (!_initialized)
            {
                return false;
            }

            return _xcManager.AttemptEnd(attemptId, result, firstPacketTimeMs, logs);
        } 
        #endregion

        #region Log Submit
        public Task<Reason?> SendEventsAsync()
        {
            if (!_initialized)
            {
                // Returns a completed Task with no result while uninitialised.
                return Task.FromResult<Reason?>(null);
            }
            return _xcManager.SendEventsAsync();
        }
        #endregion

        #region ACCD
        public Task<AccdResult?> StartAccdTestAsync(IVpnEndpoint endpoint)
        {
            /* endpoint parameters can be actual endpoints or endpoint wrappers
             * these classes propagate the actual location name to Soldavel */
            switch (endpoint)
            {
                // Endpoints are routed exactly as in AttemptBegin, with the same DIP prefix and
                // Lightway selection. The initialised check then happens in
                // StartAccdTestWithDetailsAsync.
                case DipEndpoint dipEndpoint:
                    return StartAccdTestWithDetailsAsync(dipEndpoint.Host, _dipPrefix + dipEndpoint.LocationName, dipEndpoint.Port, dipEndpoint.Protocol);
                case VpnEndpointWrapper endpointWrapper:
                    var isDipEndpoint = endpointWrapper.Endpoint is DipEndpoint;
                    var locationName = _dipPrefix + endpointWrapper.Endpoint.LocationName;
                    if (endpointWrapper.IsUsingPkf)
                    {
                        var protocol = endpointWrapper.NumberOfTunnels > 1 ? VpnProtocol.LightwayDouble : VpnProtocol.Lightway;
                            return StartAccdTestWithDetailsAsync(endpointWrapper.Host, isDipEndpoint ? locationName : endpointWrapper.LocationName, endpointWrapper.Port, protocol);
                    } 
                    else
                    {
                        return StartAccdTestWithDetailsAsync(endpointWrapper.Endpoint.Host, isDipEndpoint ? locationName : endpointWrapper.Endpoint.LocationName,
                        endpointWrapper.Endpoint.Port, endpointWrapper.Endpoint.Protocol);
                    }
                default:
                    if (!_initialized)
                    {
                        // A completed Task with no result while uninitialised.
                        return Task.FromResult<AccdResult?>(null);
                    }
                    return _xcManager.StartAccdTestAsync(endpoint);
            }
        }

        public Task<AccdResult?> StartAccdTestWithDetailsAsync(string hostname, string locationName, ushort port, VpnProtocol protocol)
        {
            if (!_initialized)
            {
                return Task.FromResult<AccdResult?>(null);
            }
            return _xcManager.StartAccdTestWithDetailsAsync(hostname, locationName, port, protocol);
        }

        public void CancelAccdTest(DisconnectReason cancelReason)
        {
            if (!_initialized)
            {
                return;
            }
            _xcManager.CancelAccdTest(cancelReason);
        }
        #endregion

        #region Free Quota
        /// <summary>
        /// Link events are dropped while uninitialised, not queued, and nothing replays them after
        /// Initialize.
        /// </summary>
        public void LinkSwitched(LinkSwitchReason reason, LinkSwitchResult result)
        {
            if (!_initialized)
            {
                return;
            }
            _xcManager.LinkSwitched(reason, result);
        }

        public void LinkQualityCompleted(string testType, LinkQualityTestReason testReason, LinkQualityCcbType ccbType, int ccbDurationSec, string testDetails)
        {
            if (!_initialized)
            {
                return;
            }
            _xcManager.LinkQualityCompleted(testType, testReason, ccbType, ccbDurationSec, testDetails);
        }
        #endregion

        #endregion

        #region Private Methods
        private void ClientActivationStateChanged(ActivationState state, Reason reason)
        {
            // Only an Activated report that arrives while uninitialised triggers Initialize. Other
            // states, and later Activated reports, change nothing.
            if (!_initialized && state == ActivationState.Activated)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Reads only the first EnableSoldavel entry and the first SplitTunnelMode entry in the
        /// list. Other entries are ignored, and either of the two may be absent.
        /// </summary>
        private void OnParametersChanged(IEnumerable<Parameter> parameters)
        {
            lock (_parameterLock)
            {
                var enableSoldavelParameter = parameters.FirstOrDefault(x => x.ParameterCase == Parameter.ParameterOneofCase.EnableSoldavel);
                if (enableSoldavelParameter != null)
                {
                    var soldavelEnabled = enableSoldavelParameter.EnableSoldavel;
                    _logger.LogInformation($"Soldavel status changed: {enableSoldavelParameter?.EnableSoldavel}");

                    // this has to be called as soon as we are able to read the parameter
                    try
                    {
                        // Sent to the system service even when Soldavel is not initialised. A failure
                        // is only logged, so the local state below is still applied.
                        var result = _systemServiceClientFactory
                                .GetClient()
                                .SetSoldavelEnabled(new SetSoldavelEnabledRequest
                                {
                                    Enabled = enableSoldavelParameter.EnableSoldavel
                                });

                        _logger.LogDebug($"SystemService SOLDAVEL state change result: {result?.Success}");
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError($"Issue in setting soldavel status {ex}");
                    }

                    // Before initialisation the value is not stored here. Initialize reads the
                    // parameter again under the same lock, so the latest value still reaches Init.
                    if (_initialized)
                    {
                        _xcManager.Enabled = enableSoldavelParameter.EnableSoldavel;
                    }
                }

                var splitTunnelModeParameter = parameters.FirstOrDefault(x => x.ParameterCase == Parameter.ParameterOneofCase.SplitTunnelMode);
                if (splitTunnelModeParameter != null)
                {
                    var splitTunnelMode = splitTunnelModeParameter.SplitTunnelMode;
                    // The same rule as EnableSoldavel applies: the mode is forwarded now only when
                    // initialised, and otherwise Initialize picks it up.
                    if (_initialized)
                    {
                        _xcManager.SplitTunnelingMode = splitTunnelMode.ToXcObject();
                    }
                }

            }
        }

        private void Initialize()
        {
            NetworkType nwType = NetworkType.None;
            string nwIdentifier = string.Empty;

            // The network lookup runs outside the parameter lock. If it throws, Init still runs
            // with NetworkType.None and an empty identifier.
            try
            {
                var networkResponse = _systemServiceClientFactory
                                .GetClient()
                                .GetCurrentNetwork(new GetNetworkChangeUpdateRequest());

                var networkInfo = networkResponse?.NetworkInfo;
                // A null or unknown interface type string makes TryParse fail and leaves the
                // default enum value, which is still converted. When the reply has no NetworkInfo,
                // nwIdentifier becomes null rather than empty.
                Enum.TryParse(networkInfo?.NetworkInterfaceType, out NetworkInterfaceType networkInterfaceType);
                nwType = networkInterfaceType.ToXcObject();
                nwIdentifier = networkInfo?.NetworkId;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, $"Unable to get network information to initialize SOLDAVEL");
            }

            lock (_parameterLock)
            {

                // A missing parameter falls back to Soldavel disabled and split tunnelling
                // disabled.
                var soldavelEnabled = _parameterService.GetParameter(ParameterName.EnableSoldavel)?.EnableSoldavel ?? false;
                var splitTunnelMode = (_parameterService.GetParameter(ParameterName.SplitTunnelMode)?.SplitTunnelMode ?? SplitTunnelMode.Disabled).ToXcObject();

                // Battery optimisation off, a charge of 100 and idle off are fixed starting
                // values, and the lock and reachability states start as INITIAL.
                _xcManager.Init(
                    soldavelEnabled,
                    NetworkLockState.INITIAL,
                    false,
                    100,
                    false,
                    splitTunnelMode,
                    nwType,
                    nwIdentifier,
                    NetworkReachabilityState.INITIAL,
                    deviceBrand: "Windows",
                    dnsConfigMethod: null);

                _logger.LogInformation("SOLDAVEL: Initialized Soldavel");
                // Set after Init returns while the lock is still held, so any parameter change
                // handled afterwards is forwarded to an initialised manager. If Init throws, the
                // flag stays false.
                _initialized = true;
            }

            // The returned Task is not awaited, so Initialize returns while the loop keeps running
            // on its own.
            StartEventSendingLoop();
        }

        private async Task StartEventSendingLoop(TimeSpan? loopInterval = null)
        {
            // Cancels the earlier loop, which exits the next time it checks its token.
            _cancellationTokenSource?.Cancel();

            var cts = new CancellationTokenSource();
            var ct = cts.Token;
            _cancellationTokenSource = cts;

            // The only caller passes no interval, so the delay is the 15-minute default.
            var delay = loopInterval ?? _soldavelLoopDelay;

            // The first send happens at once, then one follows each delay. Task.Delay is not given
            // the token, so a cancelled loop exits only after its current wait ends.
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // Checked on every pass, so sends are skipped while a client switch is in
                    // progress.
                    if (_initialized)
                    {
                        var res = await _xcManager.SendEventsAsync();
                        _logger.LogInformation($"SOLDAVEL data sent: {res}");
                    }

                }
                catch (Exception ex)
                {
                    // A failed send is logged, and the loop carries on to the next interval.
                    _logger.LogError(ex, "Error sending SOLDAVEL data");
                }
                await Task.Delay(delay);
            }
        }

        private void OnClientAdapterSoldavelEvent(string json)
        {
            // The raw JSON of each event is logged only in internal builds.
            if (_buildConfigurationHelper.BuildConfig.IsInternal())
            {
                _logger.LogDebug("SOLDAVEL event: " + json);
            }
        }
        #endregion
    }
}
