/*
 * Answers gRPC calls for service health, connection status, web sign-in, MFA, locations,
 * diagnostics, feature flags, Braze messaging, updates, app-window usage and dedicated IPs by
 * handing each to a backing service held in a field. Unary calls act once and map the outcome into
 * a reply, turning nulls, false results and some exceptions into empty strings or failure flags
 * rather than gRPC errors. Most of them finish synchronously and return their reply through
 * Task.FromResult. Streaming calls give an AsyncStreamWrapper four callbacks: subscribe to a
 * change event, unsubscribe, read the current value, and write a reply to the response stream.
 * Where a source event's type differs from the wrapper's, a stored adapter delegate makes
 * unsubscribe remove the same instance that subscribe added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.Services.Braze;
using BrabeZa.AppService.Implementation.Services.Dip;
using BrabeZa.AppService.Implementation.Services.FeatureFlags;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Updater;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Services.Common;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using KAPE.Updater.Interfaces;
using Microsoft.Extensions.Logging;
using BrazeAnalyticsType = Norvalin.Braze.BrazeAnalyticsType;

namespace BrabeZa.AppService.Implementation
{
    /// <summary>
    /// The RPCs the older implementation had no body for: health and shared library calls, MFA, features, Braze,
    /// updates and dedicated IPs, each answered by the service that backs it.
    /// </summary>
    public partial class AppService
    {
        /// <summary>
        /// None of these services is assigned in this part of the class, and the RPCs below call
        /// them without null checks, so each must be set before its RPC is served.
        /// </summary>
        private IFeatureFlagService _featureFlagService;
        private IFeatureProvider _featureProvider;
        private IFeatureProviderOverride _featureProviderOverride;
        private IBrazeService _brazeService;
        private IUpdateProvider _updateProvider;
        private IAppActivityManager _appActivityManager;
        private IMfaCodeService _mfaCodeService;
        private ICsiReporter _csiReporter;
        private IDipService _dipService;
        private INorvalinSdk _norvalinSdk;

        public override Task<GetServicesStatusReply> GetServicesStatus(GetServicesStatusRequest request, ServerCallContext context)
        {
            // The answer comes from the monitor's last recorded state without probing anything; if
            // no state exists yet (null), both the system and VPN services are reported down.
            var servicesState = _servicesMonitor.ServicesState;
            return Task.FromResult(new GetServicesStatusReply
            {
                AppServiceUp = true, // this service is handling the request so we know it's up.
                SysServiceUp = servicesState?.SystemServiceOnline ?? false,
                VpnServiceUp = servicesState?.VpnServiceOnline ?? false
            });
        }

        public override Task<Empty> CrashNative(Empty request, ServerCallContext context)
        {
            _logger.LogWarning("API: Crashing the shared library on request");
            // The warning is logged first because this call is meant to crash the shared library;
            // Empty is returned only if CrashNative returns.
            _xcClientManager.GetClient().CrashNative();
            return Task.FromResult(new Empty());
        }

        public override async Task<ConnStatusReply> FetchConnStatus(Empty request, ServerCallContext context)
        {
            var result = await _xcClientManager.GetClient().FetchConnStatusAsync();
            // A null result skips this branch and reaches the empty-status return below, and a
            // null Error counts as success. Only a non-null, non-Success reason is logged, and
            // even then the caller gets an empty status, not an error, so an empty Status means no
            // status either way.
            if (result?.Error != null && result.Error != Xc.Reason.Success)
            {
                _logger.LogWarning($"Unable to fetch connection status: {result.Error}");
                return new ConnStatusReply { Status = string.Empty };
            }

            // Protobuf string fields reject null, hence the empty-string fallback when the result
            // or its payload is missing.
            return new ConnStatusReply { Status = result?.Result?.ToJson() ?? string.Empty };
        }

        public override async Task<ActivateReply> ActivateWithToken(ActivateWithTokenRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Attempting to activate with a web sign-in token");
            // The token must be an integer in text form: "12345" is passed on as 12345, while
            // "abc", an empty string or a number beyond int range is rejected here without
            // contacting the sign-in service.
            if (!int.TryParse(request.Token, out var tokenHash))
            {
                return new ActivateReply { ErrorMessage = "Invalid token" };
            }

            var reply = await _magicLoginService.SignInWithWebTokenAsync(tokenHash);
            // An empty ErrorMessage signals success, and any other value is the failure reason as
            // text.
            return new ActivateReply { ErrorMessage = reply.HasActivated ? string.Empty : reply.Error.ToString() };
        }

        public override Task<RequestMfaCodeReply> RequestMfaCode(RequestMfaCodeRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Requesting MFA code");
            // The service's task is returned as it is, so its reply, or its exception, reaches the
            // caller unchanged.
            return _mfaCodeService.RequestMfaCodeAsync();
        }

        public override Task<ValidateMfaCodeReply> ValidateMfaCode(ValidateMfaCodeRequest request, ServerCallContext context)
        {
            _logger.LogInformation("API: Validating MFA code");
            return _mfaCodeService.ValidateMfaCodeAsync(request.Code);
        }

        public override Task<GetSmartLocationReply> GetSmartLocation(GetSmartLocationRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetSmartLocationReply { Location = _vpnLocationManager.GetSmartLocation() });
        }

        public override Task<GetDipLocationsReply> GetDipLocations(Empty request, ServerCallContext context)
        {
            // The collection initializer adds every element of the returned sequence to the
            // reply's read-only repeated field. The same pattern fills the lists in the other
            // replies below.
            return Task.FromResult(new GetDipLocationsReply { Locations = { _vpnLocationManager.GetDipLocations() } });
        }

        public override async Task<Empty> SendDiagnostics(Empty request, ServerCallContext context)
        {
            _logger.LogInformation("API: Sending diagnostics report");
            // Awaited, so the RPC completes only after the report has been sent, and a failure to
            // send fails the call.
            await _csiReporter.SendDiagnostics();
            return new Empty();
        }

        public override Task<GetAllFeatureFlagsReply> GetAllFeatureFlags(Empty request, ServerCallContext context)
        {
            return Task.FromResult(new GetAllFeatureFlagsReply { Flags = { _featureFlagService.GetAllFlags() } });
        }

        public override Task<GetAllFeaturesReply> GetAllFeatures(Empty request, ServerCallContext context)
        {
            return Task.FromResult(new GetAllFeaturesReply { Features = { _featureProvider.GetFeatures() } });
        }

        public override Task<GetStringFeatureValueReply> GetStringFeatureValue(GetStringFeatureValueRequest request, ServerCallContext context)
        {
            // A flag with no value (null) comes back as an empty string, because protobuf string
            // fields cannot hold null, so callers cannot tell a missing flag from an empty value.
            return Task.FromResult(new GetStringFeatureValueReply { Value = _featureProvider.GetStringFeatureValue(request.Flag) ?? string.Empty });
        }

        public override Task<Empty> OverrideFeatures(RefreshFeaturesRequest request, ServerCallContext context)
        {
            _logger.LogInformation($"API: Overriding features with {request.Features.Count} features");
            // The request's list is handed straight to the override provider, and nothing about
            // whether it took effect is reported back.
            _featureProviderOverride.OverrideFeatures(request.Features);
            return Task.FromResult(new Empty());
        }

        public override async Task GetFeaturesStream(Empty request, IServerStreamWriter<GetAllFeaturesReply> responseStream, ServerCallContext context)
        {
            // Every streaming RPC below has this shape, and because WrapAsync is awaited, the call
            // stays open until the wrapper returns.
            var wrapper = new AsyncStreamWrapper(nameof(GetFeaturesStream));
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _featureProvider.FeatureChanged += x,
                onChangeUnsubscribed: x => _featureProvider.FeatureChanged -= x,
                onGetCurrent: () => _featureProvider.GetFeatures(),
                onStateChange: async features =>
                {
                    _logger.LogInformation("API: Features changed.");
                    // Each change sends the whole feature list, not just the feature that changed.
                    await responseStream.WriteAsync(new GetAllFeaturesReply { Features = { features } });
                });
        }

        public override async Task GetNativeNotificationsStream(Empty request, IServerStreamWriter<GetNativeNotificationsReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetNativeNotificationsStream));
            // The type argument is written out because the current-value callback is a bare null
            // lambda, which gives the compiler nothing to infer from; no snapshot of native
            // notifications is read here.
            await wrapper.WrapAsync<IEnumerable<ContentCard>>(_logger,
                onChangeSubscribed: x => _brazeService.NativeNotificationsChanged += x,
                onChangeUnsubscribed: x => _brazeService.NativeNotificationsChanged -= x,
                onGetCurrent: () => null,
                onStateChange: async notifications =>
                {
                    _logger.LogInformation("API: Native notifications changed.");
                    await responseStream.WriteAsync(new GetNativeNotificationsReply { NativeNotifications = { notifications } });
                });
        }

        public override async Task GetBrazeInAppMessageStream(Empty request, IServerStreamWriter<GetBrazeInAppMessageReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetBrazeInAppMessageStream));
            // This is the only stream here that passes processNullCurrent: true. The current
            // in-app message may be null, and the handler copes with that: it logs message?.Id and
            // sends a reply whose message field is left unset.
            await wrapper.WrapAsync(_logger,
                onChangeSubscribed: x => _brazeService.InAppMessageChanged += x,
                onChangeUnsubscribed: x => _brazeService.InAppMessageChanged -= x,
                onGetCurrent: () => _brazeService.GetCurrentInAppMessage(),
                onStateChange: async message =>
                {
                    _logger.LogInformation($"API: In-app message changed to {message?.Id}");
                    await responseStream.WriteAsync(new GetBrazeInAppMessageReply { InappMessage = message });
                },
                processNullCurrent: true);
        }

        public override async Task<Empty> TriggerContentCardRetrieval(TriggerContentCardRetrievalRequest request, ServerCallContext context)
        {
            // Absent timestamps are passed on as null, and only whole seconds are kept, so a time
            // of 100.9 s is sent as 100.
            long? lastCardUpdatedAt = request.LastCardUpdatedat?.Seconds;
            long? lastFullSyncAt = request.LastFullSyncat?.Seconds;
            await _brazeService.GetContentCardsAsync(lastCardUpdatedAt, lastFullSyncAt);
            return new Empty();
        }

        public override async Task<Empty> TrackBrazeCustomEvent(TrackBrazeCustomEventRequest request, ServerCallContext context)
        {
            // The string map is copied into a Dictionary<string, object> for the Braze call. A
            // failed result is only logged, and the caller receives Empty in every case.
            var result = await _brazeService.TrackCustomEventAsync(request.EventName, request.Properties.ToDictionary(x => x.Key, x => (object)x.Value));
            if (!result.IsSuccess)
            {
                _logger.LogWarning($"Braze custom event {request.EventName} not tracked: {result.Error?.Message}");
            }
            return new Empty();
        }

        public override async Task<Empty> TrackBrazeImpression(TrackBrazeImpressionRequest request, ServerCallContext context)
        {
            // The protobuf enum is converted through its integer value, so both enums must use the
            // same numbering; a number with no match becomes an undefined BrazeAnalyticsType
            // rather than an error.
            var result = await _brazeService.TrackImpressionAsync(request.ContentCardId, (BrazeAnalyticsType)(int)request.Type);
            if (!result.IsSuccess)
            {
                _logger.LogWarning($"Braze impression of {request.ContentCardId} not tracked: {result.Error?.Message}");
            }
            return new Empty();
        }

        public override Task<UpdatesAvailableReply> SearchForUpdates(Empty request, ServerCallContext context)
        {
            _logger.LogInformation("API: Searching for updates");
            // The search finishes before this method returns, and its bool result is wrapped in a
            // completed task.
            return Task.FromResult(new UpdatesAvailableReply { UpdatesAvailable = _updateProvider.SearchForUpdates() });
        }

        public override Task<Empty> PerformForegroundUpdate(Empty request, ServerCallContext context)
        {
            _logger.LogInformation("API: Performing foreground update");
            _updateProvider.PerformForegroundUpdate();
            return Task.FromResult(new Empty());
        }

        public override async Task UpdatesAvailableStream(Empty request, IServerStreamWriter<UpdatesAvailableReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(UpdatesAvailableStream));
            // The provider's event is Action<bool> while the wrapper works in bool?, so subscribe
            // builds an adapter lambda and keeps it in this variable. Unsubscribe must remove that
            // same instance, because a fresh lambda would not match and the handler would stay
            // attached after the stream ends.
            Action<bool> handler = null;
            await wrapper.WrapAsync<bool?>(_logger,
                onChangeSubscribed: x => { handler = available => x(available); _updateProvider.UpdatesAvailableChanged += handler; },
                onChangeUnsubscribed: x => _updateProvider.UpdatesAvailableChanged -= handler,
                onGetCurrent: () => _updateProvider.UpdatesAvailable,
                onStateChange: async available =>
                {
                    // Only true maps to true, so a null value is sent as false.
                    await responseStream.WriteAsync(new UpdatesAvailableReply { UpdatesAvailable = available == true });
                });
        }

        public override Task<SetAppWindowToUsedStateReply> SetAppWindowToUsedState(SetAppWindowToUsedStateRequest request, ServerCallContext context)
        {
            // The client later sends this handle back, together with the same type, to
            // ReleaseAppWindowFromUsedState.
            return Task.FromResult(new SetAppWindowToUsedStateReply { UsageHandle = _appActivityManager.SetAppWindowToUsedState(request.Type) });
        }

        public override Task<Empty> ReleaseAppWindowFromUsedState(ReleaseAppWindowFromUsedStateRequest request, ServerCallContext context)
        {
            // The handle-and-type pair that SetAppWindowToUsedState produced is rebuilt here from
            // the request's two fields.
            _appActivityManager.ReleaseAppWindowFromUsedState(new UsedHandle { Handle = request.UsageHandle, Type = request.Type });
            return Task.FromResult(new Empty());
        }

        public override Task<GetAllDipInformationReply> GetAllDipInformation(Empty request, ServerCallContext context)
        {
            return Task.FromResult(new GetAllDipInformationReply { DipInformations = { _dipService.GetAllDipInformation() } });
        }

        public override Task<GetSupportedDipLocationsReply> GetSupportedDipLocations(GetSupportedDipLocationsRequest request, ServerCallContext context)
        {
            // Any exception from the lookup is logged and turned into Success = false with no
            // countries, so callers must check Success rather than rely on an empty list.
            try
            {
                return Task.FromResult(new GetSupportedDipLocationsReply { Success = true, Countries = { _dipService.GetDipSupportedLocations(request.DipSubscriptionId) } });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the supported dedicated IP locations");
                return Task.FromResult(new GetSupportedDipLocationsReply { Success = false });
            }
        }

        public override Task<SetUpDipLocationReply> SetUpDipLocation(SetUpDipLocationRequest request, ServerCallContext context)
        {
            // The location id is sent as its decimal text, so 42 becomes "42". SetAccessCode gives
            // back only a bool, so every failure is reported as a network error.
            var success = _dipService.SetAccessCode(request.DipSubscriptionId, request.AccessCode, request.LocationId.ToString());
            return Task.FromResult(new SetUpDipLocationReply { Success = success, Error = success ? SetUpDipLocationError.None : SetUpDipLocationError.Network });
        }

        public override Task<UnlockDipReply> UnlockDip(UnlockDipRequest request, ServerCallContext context)
        {
            var success = _dipService.Unlock(request.DipSubscriptionId, request.AccessCode);
            // In the same way, a false from Unlock is always reported as an invalid access code,
            // whatever the cause.
            return Task.FromResult(new UnlockDipReply { Success = success, Error = success ? UnlockDipReplyError.None : UnlockDipReplyError.InvalidAccessCode });
        }

        public override Task<Empty> ResetDipMock(Empty request, ServerCallContext context)
        {
            _logger.LogInformation("API: Resetting the token library (and its dedicated IP mocks)");
            // ResetSdk acts on the whole token library instance this service holds, not on
            // dedicated IP state alone.
            _norvalinSdk.ResetSdk();
            return Task.FromResult(new Empty());
        }

        public override Task<RefreshDipSubscriptionsReply> RefreshDipSubscriptions(Empty request, ServerCallContext context)
        {
            // The second tuple element is discarded, and the information is read again after the
            // refresh. A failed fetch gives IsTimeout true and IsDipFound false, so every failure
            // counts as a timeout. A successful fetch with at least one dedicated IP gives
            // IsDipFound true, and a successful fetch with none leaves both false.
            var (fetchSucceeded, _) = _dipService.RefreshSubscriptions();
            return Task.FromResult(new RefreshDipSubscriptionsReply
            {
                IsDipFound = fetchSucceeded && _dipService.GetAllDipInformation().Any(),
                IsTimeout = !fetchSucceeded
            });
        }

        public override async Task GetDedicatedIpStatusStream(Empty request, IServerStreamWriter<GetDedicatedIpStatusStreamReply> responseStream, ServerCallContext context)
        {
            var wrapper = new AsyncStreamWrapper(nameof(GetDedicatedIpStatusStream));
            // This uses the same stored-adapter pattern as UpdatesAvailableStream, so unsubscribe
            // removes the exact handler it added; a null readiness is written as IsReady false.
            Action<bool> handler = null;
            await wrapper.WrapAsync<bool?>(_logger,
                onChangeSubscribed: x => { handler = ready => x(ready); _dipService.DipStatusChanged += handler; },
                onChangeUnsubscribed: x => _dipService.DipStatusChanged -= handler,
                onGetCurrent: () => _dipService.IsDipIpReady,
                onStateChange: async ready =>
                {
                    await responseStream.WriteAsync(new GetDedicatedIpStatusStreamReply { IsReady = ready == true });
                });
        }
    }
}
