/*
 * Exposes the app's gRPC API by forwarding each call to a VPN, account, location, parameter or
 * other service and turning the result or failure into a reply. Unary calls read or change current
 * state. Streaming calls hand AsyncStreamWrapper four hooks: attach a handler to a change event,
 * detach it, read the current value, and write one update to the response stream. Most handlers
 * catch exceptions and report them inside the reply, usually in ErrorMessage, so the call itself
 * still succeeds. A few rethrow, and the client then sees a failed call. Constructing the class
 * also starts the reconnection manager with the connection manager.
 */
using BrabeZa.Common.Shared.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.AppService.Implementation.Vpn.Account;
using BrabeZa.Services.Common;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using SubmitSupportTicketRequest = BrabeZa.AppService.Grpc.SubmitSupportTicketRequest;
using Xc;
using ConnectReply = BrabeZa.AppService.Grpc.ConnectReply;
using ConnectRequest = BrabeZa.AppService.Grpc.ConnectRequest;
using DisconnectReply = BrabeZa.AppService.Grpc.DisconnectReply;
using DisconnectRequest = BrabeZa.AppService.Grpc.DisconnectRequest;
using ConnectionStateReply = BrabeZa.AppService.Grpc.ConnectionStateReply;
using ConnectionStateRequest = BrabeZa.AppService.Grpc.ConnectionStateRequest;
using DiagnosticsReply = BrabeZa.AppService.Grpc.DiagnosticsReply;
using DiagnosticsRequest = BrabeZa.AppService.Grpc.DiagnosticsRequest;
using GetInternetReachabilityRequest = BrabeZa.AppService.Grpc.GetInternetReachabilityRequest;
using GetInternetReachabilityReply = BrabeZa.AppService.Grpc.GetInternetReachabilityReply;
using GenerateErrorReply = BrabeZa.AppService.Grpc.GenerateErrorReply;
using ConnectionState = BrabeZa.AppService.Grpc.ConnectionState;

namespace BrabeZa.AppService.Implementation
{
    public partial class AppService : BrabeZa.AppService.Grpc.AppService.AppServiceBase, IAppService
    {
        private readonly ILogger<AppService> _logger;
        /// <summary>
        /// Handles connect, retry and disconnect. The constructor also hands it to the reconnection
        /// manager.
        /// </summary>
        private readonly IVpnConnectionManager _vpnConnectionManager;
        /// <summary>
        /// Source of activation state and subscription, for both the unary and streaming calls, and
        /// the target of activation, sign-out and error clearing.
        /// </summary>
        private readonly IVpnAccountManager _vpnAccountManager;
        /// <summary>
        /// Backs every location call: VPN root, current, recent, favorite and smart locations, each
        /// with its own change event.
        /// </summary>
        private readonly IVpnLocationManager _vpnLocationManager;
        private readonly IVpnDiagnosticsService _vpnDiagnosticsService;
        /// <summary>
        /// Holds the API endpoint that SwitchApiHost replaces and GetCurrentApiEndpoint reads back,
        /// and sends the device setup email.
        /// </summary>
        private readonly IXcClientManager _xcClientManager;
        private readonly ILatestAppVersionService _latestAppVersionService;
        private readonly IParameterService _parameterService;
        private readonly IMagicLoginService _magicLoginService;
        private readonly IInternetReachabilityService _internetReachabilityService;
        private readonly IInAppMessagesService _inAppMessagesService;
        private readonly ISupportContactService _contactSupportService;
        private readonly IVpnServiceClientFactory _vpnServiceClientFactory;
        private readonly ISystemServiceClientFactory _systemServiceClientFactory;
        /// <summary>
        /// Supplies LatestUiConnectionState. GetConnectionState and GetConnectionStateStream both
        /// read it, so a polled value and a streamed value come from the same source.
        /// </summary>
        private readonly IVpnConnectionStateManager _vpnConnectionStateManager;
        /// <summary>
        /// Used only by the two access token calls: a synchronous copy and an asynchronous fetch of
        /// credentials.
        /// </summary>
        private readonly ISharedLibraryTokenService _pwmTokenService;
        /// <summary>
        /// Supplies the System and VPN service online flags reported by GetServicesStatusStream.
        /// </summary>
        private readonly IServicesMonitor _servicesMonitor;

        /// <summary>
        /// The reconnection manager is used only inside this constructor and is not kept in a
        /// field. Every other dependency is stored for the handlers.
        /// </summary>
        public AppService(
            ILogger<AppService> logger,
            IVpnConnectionManager vpnConnectionManager,
            IVpnAccountManager vpnAccountManager,
            IVpnLocationManager vpnLocationManager,
            IVpnDiagnosticsService vpnDiagnosticsService,
            IXcClientManager xcClientManager,
            ILatestAppVersionService latestAppVersionService,
            IParameterService parameterService,
            IMagicLoginService magicLoginService,
            IInternetReachabilityService internetReachabilityService,
            IInAppMessagesService inAppMessagesService,
            ISupportContactService contactSupportService,
            IVpnServiceClientFactory vpnServiceClientFactory,
            ISystemServiceClientFactory systemServiceClientFactory,
            IVpnConnectionStateManager vpnConnectionStateManager,
            IVpnReconnectionManager reconnectionManager,
            ISharedLibraryTokenService pwmTokenService,
            IServicesMonitor servicesMonitor,
            Services.FeatureFlags.IFeatureFlagService featureFlagService,
            Common.Shared.FeatureFlags.IFeatureProvider featureProvider,
            Services.FeatureFlags.IFeatureProviderOverride featureProviderOverride,
            Services.Braze.IBrazeService brazeService,
            KAPE.Updater.Interfaces.IUpdateProvider updateProvider,
            Updater.IAppActivityManager appActivityManager,
            IMfaCodeService mfaCodeService,
            Logging.ICsiReporter csiReporter,
            Services.Dip.IDipService dipService,
            NorvalinTokenLibrary.INorvalinSdk norvalinSdk)
        {
            _logger = logger;
            _vpnConnectionManager = vpnConnectionManager;
            _vpnAccountManager = vpnAccountManager;
            _vpnLocationManager = vpnLocationManager;
            _vpnDiagnosticsService = vpnDiagnosticsService;
            _xcClientManager = xcClientManager;
            _latestAppVersionService = latestAppVersionService;
            _parameterService = parameterService;
            _magicLoginService = magicLoginService;
            _internetReachabilityService = internetReachabilityService;
            _inAppMessagesService = inAppMessagesService;
            _contactSupportService = contactSupportService;
            _vpnServiceClientFactory = vpnServiceClientFactory;
            _systemServiceClientFactory = systemServiceClientFactory;
            _vpnConnectionStateManager = vpnConnectionStateManager;
            _pwmTokenService = pwmTokenService;
            _servicesMonitor = servicesMonitor;
            _featureFlagService = featureFlagService;
            _featureProvider = featureProvider;
            _featureProviderOverride = featureProviderOverride;
            _brazeService = brazeService;
            _updateProvider = updateProvider;
            _appActivityManager = appActivityManager;
            _mfaCodeService = mfaCodeService;
            _csiReporter = csiReporter;
            _dipService = dipService;
            _norvalinSdk = norvalinSdk;

            // This runs during construction, so each AppService instance built starts the
            // reconnection manager, passing the same connection manager that Connect and
            // Disconnect use.
            reconnectionManager.Start(_vpnConnectionManager);
        }

        /// <summary>
        /// Copies the four endpoint fields from the gRPC message into a
        /// SharedLibrary.ApiEndpointOptions and hands that to the client manager.
        /// </summary>
        public override Task<SwitchApiEndpointReply> SwitchApiHost(SwitchApiEndpointRequest request, ServerCallContext context)
        {
            try
            {
                // This reads request.ApiEndpointOptions before anything else. If that message is
                // null, the property access throws here, and the catch below logs the exception
                // and rethrows it.
                _logger.LogInformation(
                    $"API: Attempting to switch API host to {request.ApiEndpointOptions.ApiHost} for {request.ApiEndpointOptions.Environment}");

                var apiEndpointOption = request.ApiEndpointOptions;
                _xcClientManager.SwitchApiHost(new SharedLibrary.ApiEndpointOptions
                {
                    Environment = apiEndpointOption.Environment,
                    ApiHost = apiEndpointOption.ApiHost,
                    CountryOverride = apiEndpointOption.CountryOverride,
                    RefreshInterval = apiEndpointOption.RefreshInterval
                });
                return Task.FromResult(new SwitchApiEndpointReply());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to switch API host");
                // A bare throw keeps the original stack trace. The client gets a failed call, not
                // a reply carrying an error.
                throw;
            }
        }

        public override Task<GetCurrentApiEndpointReply> GetCurrentApiEndpoint(GetCurrentApiEndpointRequest request, ServerCallContext context)
        {
            try
            {
                // Each value falls back to an empty string when no environment options are set, or
                // when a field is null. Google.Protobuf string fields throw on a null assignment,
                // so the reply could not be built without this fallback.
                var currentApiHost = _xcClientManager.CurrentEnvironmentOptions?.ApiHost ?? string.Empty;
                var currentEnvironment = _xcClientManager.CurrentEnvironmentOptions?.Environment ?? string.Empty;
                return Task.FromResult(new GetCurrentApiEndpointReply { CurrentApiHost = currentApiHost, Environment = currentEnvironment });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting API endpoint");
                throw;
            }
        }

        public override Task<ActivateReply> ActivateWithCode(ActivateWithCodeRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Attempting to activate");
                // Only the code's length goes to the log, and only at Debug level. The code itself
                // is never written out.
                _logger.LogDebug($"Received ActivationCode with Length {request.ActivationCode.Length}");
                // Activate is overloaded by request type. The code path and the OEM free trial
                // path each pass their own request message.
                var reply = _vpnAccountManager.Activate(request);
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error activating");
                // A failure becomes a normal ActivateReply that carries only the exception
                // message. Callers have to check ErrorMessage, because the call itself never fails
                // here.
                return Task.FromResult(new ActivateReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<ActivateReply> ActivateWithOemFreeTrial(ActivateWithOemFreeTrialRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Attempting to activate OEM free trial");
                var reply = _vpnAccountManager.Activate(request);
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error activating OEM free trial");
                return Task.FromResult(new ActivateReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation($"API: Attempting to connect to {request.Place}");
                // The connection manager builds the whole reply. This handler only adds logging
                // and maps exceptions.
                return Task.FromResult(_vpnConnectionManager.Connect(request));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error connecting");
                return Task.FromResult(new ConnectReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<ConnectReply> RetryConnect(ConnectRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Attempting to reconnect");
                // Uses the same request and reply types as Connect, but goes to the connection
                // manager's retry path. Failures are mapped the same way.
                return Task.FromResult(_vpnConnectionManager.RetryConnect(request));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error connecting");
                return Task.FromResult(new ConnectReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Attempting to disconnect...");

                var disconnectReply = _vpnConnectionManager.Disconnect(request);
                // A null reply from the manager is replaced with an empty DisconnectReply, so the
                // client still gets a message with no ErrorMessage instead of a null reaching the
                // gRPC response.
                if (disconnectReply == null)
                {
                    _logger.LogWarning("Returning unexpected null reply");
                    return Task.FromResult(new DisconnectReply());
                }
                return Task.FromResult(disconnectReply);

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error disconnecting");
                return Task.FromResult(new DisconnectReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request, ServerCallContext context)
        {
            try
            {
                // The reply wraps the state object held by the state manager. The same property is
                // the initial value of the connection state stream.
                return Task.FromResult(new ConnectionStateReply { State = _vpnConnectionStateManager.LatestUiConnectionState });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting connection state");
                // If reading the state throws, the client is told it is Disconnected with reason
                // Error, not given an empty state.
                return Task.FromResult(new ConnectionStateReply
                {
                    State = new()
                    {
                        Status = ConnectionState.Types.Status.Disconnected,
                        Reason = ConnectionState.Types.Reason.Error
                    }
                });
            }
        }

        public override async Task GetConnectionStateStream(ConnectionStateRequest request,
            IServerStreamWriter<ConnectionStateReply> responseStream,
            ServerCallContext context)
        {
            // Each wrapper is named after its own RPC. Every streaming handler below creates a new
            // one per call, so no wrapper is shared between subscribers.
            var wrapper = new AsyncStreamWrapper(nameof(GetConnectionStateStream));
            // The subscribe and unsubscribe hooks add and remove the same handler on
            // AppServiceStateChanged. onGetCurrent reads the same property as GetConnectionState.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnConnectionStateManager.AppServiceStateChanged += x,
                onChangeUnsubscribed: x => _vpnConnectionStateManager.AppServiceStateChanged -= x,
                onGetCurrent: () => _vpnConnectionStateManager.LatestUiConnectionState,
                onStateChange: async x =>
                {
                    _logger.LogInformation($"API: Connection state changed to {x}");
                    // Each change is written to the stream as a new ConnectionStateReply. Nothing
                    // is cached here between writes.
                    await responseStream.WriteAsync(new ConnectionStateReply { State = x });
                });
        }

        public override Task<ActivationStateReply> GetActivationState(ActivationStateRequest request, ServerCallContext context)
        {
            try
            {
                // Returns the manager's current ActivationStateReply object as it is, with no copy
                // or wrapping.
                return Task.FromResult(_vpnAccountManager.CurrentActivationState);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting activation state");
                // Unlike the activation calls, a failure here is rethrown and reaches the client
                // as a failed call.
                throw;
            }
        }

        public override async Task GetActivationStateStream(ActivationStateRequest request, IServerStreamWriter<ActivationStateReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetActivationStateStream));
            // The current value and the ActivationStateChanged event both supply
            // ActivationStateReply objects, so each one is written straight to the stream.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnAccountManager.ActivationStateChanged += x,
                onChangeUnsubscribed: x => _vpnAccountManager.ActivationStateChanged -= x,
                onGetCurrent: () => _vpnAccountManager.CurrentActivationState,
                onStateChange: async activationStateReply =>
                {
                    // The log includes both the new activation state and the reason that came with
                    // it.
                    _logger.LogInformation($"API: Activation state changed to {activationStateReply.ActivationState} due to {activationStateReply.Reason}");
                    await responseStream.WriteAsync(activationStateReply);
                });
        }
        
        public override Task<GetSubscriptionReply> GetSubscription(GetSubscriptionRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting subscription information");
                // The subscription is wrapped in a reply. If reading it throws, the exception is
                // rethrown below.
                return Task.FromResult(new GetSubscriptionReply
                {
                    Subscription = _vpnAccountManager.CurrentSubscription
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting subscription");
                throw;
            }
        }

        public override async Task GetSubscriptionStream(GetSubscriptionRequest request,
            IServerStreamWriter<GetSubscriptionReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetSubscriptionStream));
            // This passes processNullCurrent: true, as do the VPN root and current location
            // streams. The other streams leave that argument out.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnAccountManager.SubscriptionChanged += x,
                onChangeUnsubscribed: x => _vpnAccountManager.SubscriptionChanged -= x,
                onGetCurrent: () => _vpnAccountManager.CurrentSubscription,
                onStateChange: async subscription =>
                {
                    // Before each write the subscription is serialized to JSON for the information
                    // log, so the full object appears in the logs.
                    _logger.LogInformation($"API: Subscription updated: {subscription.ToJson()}");
                    await responseStream.WriteAsync(new GetSubscriptionReply { Subscription = subscription });
                },
                processNullCurrent: true);
        }

        public override Task<AppPingReply> Ping(AppPingRequest request, ServerCallContext context)
        {
            // Needs no dependency and has no error handling. It returns a fixed greeting whatever
            // message the client sends.
            _logger.LogInformation($"API: Ping request with message : {request.Message}");
            return Task.FromResult(new AppPingReply { Message = "Hello from the AppService" });
        }

        public override async Task Pings(AppPingRequest request, IServerStreamWriter<AppPingReply> responseStream, ServerCallContext context)
        {
            _logger.LogInformation($"API: Ping stream request with message : {request.Message}");
            try
            {
                // The loop has no exit condition, so the stream ends only when a write or the
                // delay throws, for example once the client has gone away.
                while (true)
                {
                    await responseStream.WriteAsync(new AppPingReply() { Message = "Scheduled ping from AppService" });
                    // Sends one ping every 5000 ms. No cancellation token is passed, so a
                    // cancelled client is noticed only at the next WriteAsync.
                    await Task.Delay(5000);
                }
            }
            finally
            {
                // The finally block logs the subscriber's removal. The exception that ended the
                // loop still propagates after this.
                _logger.LogWarning($"Pings: Removing subscriber");
            }
        }

        public override async Task GetServicesStatusStream(GetServicesStatusRequest request, IServerStreamWriter<GetServicesStatusReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetServicesStatusStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _servicesMonitor.ServicesStateChanged += x,
                onChangeUnsubscribed: x => _servicesMonitor.ServicesStateChanged -= x,
                onGetCurrent: () => _servicesMonitor.ServicesState,
                onStateChange: async servicesState =>
                {
                    _logger.LogInformation("API: Updating ServicesState.");
                    await responseStream.WriteAsync(new GetServicesStatusReply
                    {
                        AppServiceUp = true, // this service is handling the request so we know it's up.
                        SysServiceUp = servicesState.SystemServiceOnline,
                        VpnServiceUp = servicesState.VpnServiceOnline
                    });
                });
        }

        public override Task<VpnRootReply> GetVpnRoot(VpnRootRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting VPN root");
                var reply = new VpnRootReply
                {
                    VpnRoot = _vpnLocationManager.GetVpnRoot()
                };
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting VPN root");
                // On failure the reply simply has no VpnRoot. There is no error field, so the
                // client cannot tell a failure from an empty root.
                return Task.FromResult(new VpnRootReply());
            }
        }

        public override async Task GetVpnRootUpdateStream(VpnRootRequest request, IServerStreamWriter<VpnRootReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetVpnRootUpdateStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnLocationManager.VpnRootChanged += x,
                onChangeUnsubscribed: x => _vpnLocationManager.VpnRootChanged -= x,
                onGetCurrent: () => _vpnLocationManager.GetVpnRoot(),
                onStateChange: async vpnRoot =>
                {
                    // The null-conditional means a null root logs an empty count instead of
                    // throwing before the write.
                    _logger.LogInformation($"API: VpnRoot updated with {vpnRoot?.Continents.Count} continents.");
                    await responseStream.WriteAsync(new VpnRootReply
                    {
                        VpnRoot = vpnRoot
                    });
                },
                processNullCurrent: true);
        }

        public override Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context)
        {

            try
            {
                // A new DiagnosticsRequest is passed instead of the incoming request, so fields
                // set by the caller do not affect this result.
                var diag = _vpnDiagnosticsService.GetDiagnostics(new DiagnosticsRequest());
                return Task.FromResult(diag);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting diagnostics");
                // An error is reported through the Message field itself, prefixed with "ERROR:",
                // so it looks like diagnostic text to the client.
                return Task.FromResult(new DiagnosticsReply { Message = $"ERROR: {ex.Message}" });
            }
        }

        public override async Task GetDiagnosticsStream(DiagnosticsRequest request,
            IServerStreamWriter<DiagnosticsReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetDiagnosticsStream));
            // Unlike GetDiagnostics, the initial value here is built from the caller's own
            // request. Each NewDiagnosticMessage event is written with its Message and Clear flag
            // copied over.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnDiagnosticsService.NewDiagnosticMessage += x,
                onChangeUnsubscribed: x => _vpnDiagnosticsService.NewDiagnosticMessage -= x,
                onGetCurrent: () => _vpnDiagnosticsService.GetDiagnostics(request),
                onStateChange: async msg =>
                {
                    await responseStream.WriteAsync(new DiagnosticsReply
                    {
                        Message = msg.Message,
                        Clear = msg.Clear
                    });
                });
        }

        public override async Task<SendSetupDevicesEmailReply> SendSetupDevicesEmail(SendSetupDevicesEmailRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Requesting device setup email");
                // The client manager builds the reply. Only exceptions are mapped here.
                return await _xcClientManager.SendSetupDevicesEmailAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error sending setup devices email");
                // A failure returns a reply whose ErrorMessage is the exception text prefixed with
                // "ERROR:".
                return new() { ErrorMessage = $"ERROR: {ex.Message}" };
            }
        }

        public override async Task<SendWebSignInEmailReply> SendWebSignInEmail(SendWebSignInEmailRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Requesting web sign in email");
                // The email address goes to the magic login service as given. The handler does no
                // validation of its own.
                var reply = await _magicLoginService.SendWebSignInEmailAsync(request.Email);
                // Only whether TokenHash is non-zero and the Error value are logged. The hash
                // itself is kept out of the log.
                _logger.LogInformation($"API: Web signin requested with {(reply?.TokenHash != 0 ? "a hash" : "NO hash")} (Error: {reply?.Error})");
                return reply;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "API: Error requesting magic login");
                // Any exception from the service is reported as the Internal error code, not as
                // text.
                return new() { Error = SendWebSignInEmailError.Internal };
            }
        }

        public override async Task<SignInWithWebTokenReply> SignInWithWebToken(SignInWithWebTokenRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Attempting activation with web signin token");
                // The token hash from the request is exchanged for sign-in by the magic login
                // service.
                var reply = await _magicLoginService.SignInWithWebTokenAsync(request.TokenHash);
                // This dereferences reply directly. If the service returned null, the exception is
                // caught below and the client gets the Unknown error.
                _logger.LogInformation($"API: Activation complete with {reply.Error}");
                return reply;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error sending setup devices email");
                // Any failure maps to SignInWithWebTokenError.Unknown.
                return new() { Error = SignInWithWebTokenError.Unknown };
            }
        }

        public override Task<GetCurrentLocationReply> GetCurrentLocation(GetCurrentLocationRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting current locations");
                var reply = new GetCurrentLocationReply
                {
                    Place = _vpnLocationManager.CurrentLocation
                };
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting current locations");
                return Task.FromResult(new GetCurrentLocationReply());
            }
        }

        public override Task<GetRecentLocationsReply> GetRecentLocations(GetRecentLocationsRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting recent locations");
                var reply = new GetRecentLocationsReply
                {
                    Places = { _vpnLocationManager.GetRecentLocations() }
                };
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting recent locations");
                return Task.FromResult(new GetRecentLocationsReply());
            }
        }

        public override async Task GetRecentLocationsStream(GetRecentLocationsRequest request,
            IServerStreamWriter<GetRecentLocationsReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetRecentLocationsStream));
            // This stream leaves processNullCurrent unset, unlike the current location stream.
            // Each change event supplies the full list, and the whole list is written again every
            // time.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnLocationManager.RecentLocationsChanged += x,
                onChangeUnsubscribed: x => _vpnLocationManager.RecentLocationsChanged -= x,
                onGetCurrent: () => _vpnLocationManager.GetRecentLocations(),
                onStateChange: async recentLocations =>
                {
                    _logger.LogInformation("API: Recent location changed");
                    await responseStream.WriteAsync(new GetRecentLocationsReply { Places = { recentLocations } });
                });
        }

        public override async Task GetCurrentLocationStream(GetCurrentLocationRequest request, IServerStreamWriter<GetCurrentLocationReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetCurrentLocationStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnLocationManager.CurrentLocationChanged += x,
                onChangeUnsubscribed: x => _vpnLocationManager.CurrentLocationChanged -= x,
                onGetCurrent: () => _vpnLocationManager.CurrentLocation,
                onStateChange: async currentLocation =>
                {
                    // Both levels of the location name are null-conditional, so a null place or a
                    // place with no location still logs and writes.
                    _logger.LogInformation($"API: Current location changed to {currentLocation?.Location?.Name}");
                    await responseStream.WriteAsync(new GetCurrentLocationReply { Place = currentLocation });
                },
                processNullCurrent: true);
        }

        public override Task<SetCurrentLocationReply> SetCurrentLocation(SetCurrentLocationRequest request, ServerCallContext context)
        {
            try
            {
                // The place is passed to the location manager as it arrived. An exception is
                // reported as ErrorMessage instead of failing the call.
                _vpnLocationManager.SetCurrentLocation(request.Place);
                return Task.FromResult(new SetCurrentLocationReply());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error setting current location");
                return Task.FromResult(new SetCurrentLocationReply
                {
                    ErrorMessage = ex.Message
                });
            }
        }

        public override async Task GetSmartLocationStream(GetSmartLocationRequest request, IServerStreamWriter<GetSmartLocationReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetSmartLocationStream));
            // The current value comes from GetSmartLocation, and each change is wrapped in a
            // GetSmartLocationReply. Neither step filters out a null location.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnLocationManager.SmartLocationChanged += x,
                onChangeUnsubscribed: x => _vpnLocationManager.SmartLocationChanged -= x,
                onGetCurrent: () => _vpnLocationManager.GetSmartLocation(),
                onStateChange: async smartLocation =>
                {
                    _logger.LogInformation($"API: Smart location changed to {smartLocation?.Name}");
                    await responseStream.WriteAsync(new GetSmartLocationReply { Location = smartLocation });
                });
        }

        public override Task<GetFavoriteLocationsReply> GetFavoriteLocations(GetFavoriteLocationsRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting favorite locations");
                // This follows the same pattern as recent locations: the repeated Places field is
                // filled by a collection initializer, and an empty reply is returned on failure.
                var reply = new GetFavoriteLocationsReply
                {
                    Places = { _vpnLocationManager.GetFavoriteLocations() }
                };
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting favorite locations");
                return Task.FromResult(new GetFavoriteLocationsReply());
            }
        }

        public override async Task GetLatestVersionStream(GetLatestVersionRequest request, IServerStreamWriter<GetLatestVersionReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetLatestVersionStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _latestAppVersionService.LatestVersionChanged += x,
                onChangeUnsubscribed: x => _latestAppVersionService.LatestVersionChanged -= x,
                onGetCurrent: () => _latestAppVersionService.GetLatestAppInformation().Item1 ?? string.Empty,
                onStateChange: async version =>
                {
                    _logger.LogInformation($"API: Latest Version Changed");
                    // The URL is read again from the service on every write, not taken from the
                    // event. So version and URL come from two separate reads.
                    string downloadUrl = _latestAppVersionService.LatestAppDownloadUrl;
                    await responseStream.WriteAsync(new GetLatestVersionReply
                    {
                        Version = version,
                        DownloadUrl = downloadUrl ?? string.Empty
                    });
                });
        }

        public override Task<GetLatestVersionReply> GetLatestVersion(GetLatestVersionRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting Latest App Version");
                (string version, string downloadUrl) = _latestAppVersionService.GetLatestAppInformation();
                return Task.FromResult(new GetLatestVersionReply
                {
                    Version = version,
                    DownloadUrl = downloadUrl
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting latest app version");
                return Task.FromResult(new GetLatestVersionReply());
            }
        }

        public override async Task GetFavoriteLocationsStream(GetFavoriteLocationsRequest request,
            IServerStreamWriter<GetFavoriteLocationsReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetFavoriteLocationsStream));
            // Each change event carries the full favorites list. It is written as a whole reply,
            // not as a difference.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _vpnLocationManager.FavoriteLocationsChanged += x,
                onChangeUnsubscribed: x => _vpnLocationManager.FavoriteLocationsChanged -= x,
                onGetCurrent: () => _vpnLocationManager.GetFavoriteLocations(),
                onStateChange: async favoriteLocations =>
                {
                    _logger.LogInformation("API: Favorite locations changed");
                    // Joining with commas uses each place's ToString, and only at Debug level.
                    _logger.LogDebug($"New Favorite Locations = {string.Join(",", favoriteLocations)}");
                    await responseStream.WriteAsync(new GetFavoriteLocationsReply { Places = { favoriteLocations } });
                });
        }

        public override Task<SetFavoriteLocationReply> SetFavoriteLocation(SetFavoriteLocationRequest request, ServerCallContext context)
        {
            try
            {
                // A single request either adds or removes the place as a favorite, depending on
                // IsFavorite.
                _vpnLocationManager.SetFavoriteLocation(request.Place, request.IsFavorite);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error setting favorite location");
                return Task.FromResult(new SetFavoriteLocationReply { ErrorMessage = ex.Message });
            }

            // The success reply is built after the try block. It is reached only when
            // SetFavoriteLocation returns without throwing.
            return Task.FromResult(new SetFavoriteLocationReply());
        }

        public override async Task<SignOutReply> SignOut(SignOutRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogDebug("Requesting sign out");
                // Task.Run starts the sign-out on the thread pool, not on the calling context. Its
                // exceptions still reach the catch through the await.
                await Task.Run(async () => await _vpnAccountManager.SignOutAsync());
                return new SignOutReply();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error signing out");
                return new SignOutReply
                {
                    ErrorMessage = ex.Message
                };
            }
        }

        public override Task<GetParametersReply> GetParameters(GetParametersRequest request, ServerCallContext context)
        {
            try
            {
                return Task.FromResult(new GetParametersReply
                {
                    Parameters = { _parameterService.GetParameters(request.Parameters) }
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting parameters");
                return Task.FromResult(new GetParametersReply { ErrorMessage = ex.Message });
            }
        }

        public override async Task GetParametersStream(GetParametersRequest request,
            IServerStreamWriter<GetParametersReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetParametersStream));
            // The initial value is built from request.Parameters. Change events are written as
            // they arrive from ParametersChanged, with no reference to the request's list.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _parameterService.ParametersChanged += x,
                onChangeUnsubscribed: x => _parameterService.ParametersChanged -= x,
                onGetCurrent: () => _parameterService.GetParameters(request.Parameters),
                onStateChange: async parameters =>
                {
                    await responseStream.WriteAsync(new GetParametersReply { Parameters = { parameters } });
                });
        }

        public override Task<SetParametersReply> SetParameters(SetParametersRequest request, ServerCallContext context)
        {
            try
            {
                // A failure in the service is returned as ErrorMessage, not as a failed call.
                _parameterService.SetParameters(request.Parameters);
                return Task.FromResult(new SetParametersReply());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error setting parameters");
                return Task.FromResult(new SetParametersReply { ErrorMessage = ex.Message });
            }
        }

        public override Task<GetInAppMessagesReply> GetInAppMessages(GetInAppMessagesRequest request, ServerCallContext context)
        {
            try
            {
                return Task.FromResult(new GetInAppMessagesReply
                {
                    Messages = { _inAppMessagesService.Messages }
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting in-app messages");
                return Task.FromResult(new GetInAppMessagesReply { ErrorMessage = ex.Message });
            }
        }

        public override async Task GetInAppMessagesStream(GetInAppMessagesRequest request,
            IServerStreamWriter<GetInAppMessagesReply> responseStream,
            ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetInAppMessagesStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _inAppMessagesService.MessagesChanged += x,
                onChangeUnsubscribed: x => _inAppMessagesService.MessagesChanged -= x,
                onGetCurrent: () => _inAppMessagesService.Messages,
                onStateChange: async messages =>
                {
                    await responseStream.WriteAsync(new GetInAppMessagesReply
                    {
                        Messages = { messages }
                    });
                });
        }

        public override async Task GetInternetReachabilityUpdateStream(GetInternetReachabilityRequest request,
            IServerStreamWriter<GetInternetReachabilityReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetInternetReachabilityUpdateStream));
            // The current state is wrapped in a new reply, because the change event already
            // delivers GetInternetReachabilityReply objects. Both paths then share the same write
            // callback.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _internetReachabilityService.InternetReachabilityChanged += x,
                onChangeUnsubscribed: x => _internetReachabilityService.InternetReachabilityChanged -= x,
                onGetCurrent: () => new GetInternetReachabilityReply { State = _internetReachabilityService.InternetConnectivityState },
                onStateChange: async reply =>
                {
                    _logger.LogInformation($"API: Internet Connectivity is now {reply.State}");
                    await responseStream.WriteAsync(reply);
                });
        }

        public override async Task<SubmitSupportTicketReply> SubmitSupportTicket(SubmitSupportTicketRequest request, ServerCallContext context)
        {
            try
            {
                _logger.LogInformation("API: Sending support ticket");
                // The string returned by the service is placed in ErrorMessage as it is. An
                // exception's message is put in the same field.
                var retVal = await _contactSupportService.SubmitSupportTicketAsync(request);
                return new SubmitSupportTicketReply { ErrorMessage = retVal };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error sending support ticket");
                return new SubmitSupportTicketReply { ErrorMessage = $"{ex.Message}" };
            }
        }

        public override Task<ClearActivationErrorReply> ClearActivationError(ClearActivationErrorRequest request, ServerCallContext context)
        {
            // There is no try/catch here, so an exception from ClearActivationError reaches the
            // client as a failed call.
            _logger.LogInformation("API: Clearing Activation Error");
            _vpnAccountManager.ClearActivationError();
            return Task.FromResult(new ClearActivationErrorReply());
        }

        public override Task<GetApiAccessTokenReply> GetApiAccessToken(GetApiAccessTokenRequest request, ServerCallContext context)
        {
            // Both fields start as empty strings. The reply always has exactly one of them set
            // from the outcome: the token on success, the error text on failure.
            string token = string.Empty;
            string errorMessage = string.Empty;

            try
            {
                // CopyCredentials is called synchronously. Any exception is turned into
                // ErrorMessage, and Token stays empty.
                var apiResult = _pwmTokenService.CopyCredentials();
                token = apiResult.AccessToken;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            GetApiAccessTokenReply reply = new GetApiAccessTokenReply { Token = token, ErrorMessage = errorMessage };

            return Task.FromResult(reply);
        }

        public override async Task<FetchApiAccessTokenReply> FetchApiAccessToken(FetchApiAccessTokenRequest request, ServerCallContext context)
        {
            string token = string.Empty;
            string errorMessage = string.Empty;

            try
            {
                // The awaited value is not the token itself. The access token is read from its
                // Result property, and an exception at either step becomes ErrorMessage.
                var apiResult = await _pwmTokenService.FetchCredentialsAsync();
                token = apiResult.Result.AccessToken;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            FetchApiAccessTokenReply reply = new FetchApiAccessTokenReply { Token = token, ErrorMessage = errorMessage };
            
            return reply;
        }

        public override Task<GenerateErrorReply> GenerateError(Empty request, ServerCallContext context)
        {
            // Logs a test error locally, then asks the VPN service and then the system service to
            // generate their own errors.
            _logger.LogError("Manually created error test");

            BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient vpnClient = _vpnServiceClientFactory.GetClient();
            // The generated client calls are synchronous and blocking. If the VPN service call
            // throws, the system service is never called, and the exception fails this RPC.
            vpnClient.GenerateError(new Empty());

            BrabeZa.SystemService.Grpc.SystemService.SystemServiceClient systemClient = _systemServiceClientFactory.GetClient();
            systemClient.GenerateError(new Empty());

            // Returned only after both downstream calls have completed without throwing.
            return Task.FromResult(new GenerateErrorReply());
        }
    }
}
