/*
 * Translates between the app service's gRPC messages and the client engine's DTOs and preferences,
 * in both directions. GetState folds the old and new StateData into one service status and reason,
 * and GetSubscription builds a subscription DTO whose status and renewal flag come from the
 * activation state and the time until expiry. GetLocations flattens the continent, country and
 * location tree into one array and marks recommended, favorite, recent and default entries.
 * GetPreferences applies incoming Parameter messages on top of existing preferences, and
 * GetParameters turns preferences back into the same set of messages. The only instance state is
 * the sync context, which supplies the current UTC time for the renewal check; a static logger
 * records each status conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using Google.Protobuf.Collections;
using BrabeZa.Client.Proteus.Adapter.Transport.Extensions;
using ObjectExtensions = BrabeZa.Utils.ObjectExtensions;
using PaymentMethod = BrabeZa.Client.Engine.Dto.PaymentMethod;
using Preferences = BrabeZa.Client.Engine.Preferences;
using Subscription = BrabeZa.Client.Engine.Dto.Subscription;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    /// <inheritdoc />
    public partial class Converter : IConverter
    {
        /// <summary>
        /// <see cref="ServiceStateChangedData"/>
        /// </summary>
        /// <param name="oldData"><see cref="BrabeZa.Common.Shared.StateData"/></param>
        /// <param name="newData"><see cref="BrabeZa.Common.Shared.StateData"/></param>
        public ServiceStateChangedData GetState(StateData oldData, StateData newData)
        {
            // Newstate depends on both snapshots, because the previous activation state can change
            // the result, while Activated and ReasonType use only newData. For example, new state
            // Activated with an old state of Activating gives ServiceStateActivated and Activated
            // true.
            return new ServiceStateChangedData
            {
                Newstate = GetStatus(newData, oldData),
                Activated = newData.ActivationState == ActivationStateReply.Types.ActivationState.Activated,
                ReasonType = GetReason(newData.ActivationReason)
            };
        }

        /// <inheritdoc />
        public Subscription GetSubscription(AppService.Grpc.Subscription subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            // A null subscription, or an activation state outside Activated, Revoked and the two
            // expired states, yields a bare DTO with Status NONE and every other field left at its
            // default.
            if (!HasSubscription(subscription, activationState))
                return new Subscription {Status = SubscriptionStatusType.NONE};

            // Expiry is turned into a DateTime and then into a Unix timestamp. Free trial statuses
            // other than SingleDevice and MultiDevice become NONE. Both Chargebee payment methods
            // collapse to the single Chargebee value, and any unlisted method becomes Unknown.
            var dtoSubscription = new Subscription
            {
                SubscriptionId = subscription.Id.ToString(),
                ExpirationTime = subscription.Expiry.ToDateTime().ToUnixTimestamp(),
                BillingCycle = subscription.BillingCycle,
                Status = GetSubscriptionStatus(subscription, activationState),
                SubscriptionFreeTrialType = subscription.FreeTrialStatus switch
                {
                    AppService.Grpc.Subscription.Types.FreeTrialStatus.SingleDevice => SubscriptionFreeTrialType.SINGLE_DEVICE,
                    AppService.Grpc.Subscription.Types.FreeTrialStatus.MultiDevice => SubscriptionFreeTrialType.MULTI_DEVICE,
                    _ => SubscriptionFreeTrialType.NONE
                },
                PlanType = subscription.IsBusiness ? SubscriptionPlanType.BUSINESS : SubscriptionPlanType.RETAIL,
                Renewable = GetRenewable(subscription, activationState),
                AutoBill = subscription.IsAutoBill,
                IsLastAutoBillFailure = subscription.IsLastAutoBillFailure,
                IsUsingInAppPurchase = subscription.IsUsingInAppPurchase,
                IsPasswordSet = subscription.IsPasswordSet,
                ReferralUrl = subscription.ReferralUrl,
                ReferralDashboardUrl = subscription.ReferralDashboardUrl,
                WebsiteUrl = subscription.WebsiteUrl,
                PaymentMethod = subscription.CurrentPaymentMethod switch
                {
                    AppService.Grpc.Subscription.Types.PaymentMethod.AppStoreAutoRenewable => PaymentMethod.App_Store_Auto_Renewable,
                    AppService.Grpc.Subscription.Types.PaymentMethod.Unknown => PaymentMethod.Unknown,
                    AppService.Grpc.Subscription.Types.PaymentMethod.CreditCard => PaymentMethod.Credit_Card,
                    AppService.Grpc.Subscription.Types.PaymentMethod.Paypal => PaymentMethod.PayPal,
                    AppService.Grpc.Subscription.Types.PaymentMethod.Bitpay => PaymentMethod.BitPay,
                    AppService.Grpc.Subscription.Types.PaymentMethod.Android => PaymentMethod.Android,
                    AppService.Grpc.Subscription.Types.PaymentMethod.AppStoreNonRenewable => PaymentMethod.App_Store_Non_Renewable,
                    AppService.Grpc.Subscription.Types.PaymentMethod.Paymentwall => PaymentMethod.PaymentWall,
                    AppService.Grpc.Subscription.Types.PaymentMethod.ChargebeeCredit => PaymentMethod.Chargebee,
                    AppService.Grpc.Subscription.Types.PaymentMethod.ChargebeePaypal => PaymentMethod.Chargebee,
                    _ => PaymentMethod.Unknown
                },

                ExperimentBuckets = subscription.ExperimentBuckets.Clone()
            };

            return dtoSubscription;
        }

        /// <inheritdoc />
        public GetLocationsReply GetLocations(VpnRoot vpnRoot,
            IReadOnlyCollection<Place> recents,
            IReadOnlyCollection<Place> favorites,
            AppService.Grpc.Location smartLocation)
        {
            // A missing root short-circuits to default, so no location lists are built at all.
            if (vpnRoot == null)
                return default;

            // Flattens the tree into one (location, country, continent) tuple per location,
            // keeping each location's parents for the Region and Country fields. For example, 2
            // continents with 3 countries of 2 locations each give 12 tuples. The query is lazy
            // and is enumerated once by the ToArray below.
            var flatLocations = vpnRoot?.Continents
                    .SelectMany(continent => continent.Countries,
                        (continent, country) => new {continent, country})
                    .SelectMany(c => c.country.Locations, (c, location) => (location, c.country, c.continent))
                ;

            // Materialised as a list because it is searched once for every location and read again
            // for RecommendedLocationIds.
            var flatRecommendedLocations = vpnRoot.RecommendedCountries.SelectMany(x => x.Locations).ToList();

            // A location is Recommended when any recommended location has the same Id, which is a
            // linear scan per location. Favorite matches only favorite places whose Location is
            // set, so a favorite without one never marks a location, and a null favorites
            // collection leaves every entry false.
            var locations = flatLocations.Select(x => new BrabeZa.Client.Engine.Dto.Location
            {
                Id = x.location.Id.ToString(),
                Name = x.location.Name,
                Icon = x.location.IconPath,
                Region = x.continent.Name,
                Country = x.country.Name,
                CountryCode = x.country.Code,
                Recommended = flatRecommendedLocations.Any(location => location.Id == x.location.Id),
                Favorite = favorites?.Any(fav => fav.Location?.Id == x.location.Id) ?? false
            }).ToArray();

            // Maps a recent place to a location id: a country yields its first location's id or
            // null when it has none, which the caller filters out. Any other case throws and
            // aborts the whole conversion.
            static string FindPlace(Place x, int y)
            {
                // The branch taken depends on which member of the Place one-of is set.
                return x switch
                {
                    {PlaceCase: Place.PlaceOneofCase.Country} => x.Country.Locations.FirstOrDefault()?.Id.ToString(),
                    {PlaceCase: Place.PlaceOneofCase.Location} => x.Location.Id.ToString(),
                    _ => throw new ArgumentOutOfRangeException($"Unknown place: {x}")
                };
            }

            // The two-argument Select overload passes each item's index as y, which FindPlace
            // ignores. The query is lazy, so an unknown place only throws when the ToList in the
            // reply runs. A null recents collection makes this null, and that becomes an empty
            // list below.
            var recentsIds = recents?.Select(FindPlace)
                .Where(x => x != null);

            // DefaultLocation prefers the location whose Id matches the smart location. Failing
            // that it takes the first location, and with no locations at all it is null. For
            // example, a smart location with no matching entry falls back to locations[0].
            // RecentLocations carries the raw recents, or null when none were passed.
            return new GetLocationsReply
            {
                Locations = locations,
                DefaultLocation = locations.FirstOrDefault(x => x.Id == smartLocation?.Id.ToString()) ?? locations.FirstOrDefault(),
                RecentLocationsIds = recentsIds?.Select(x => x.ToString()).ToList() ?? new List<string>(),
                RecommendedLocationIds = flatRecommendedLocations.Select(x => x.Id.ToString()).ToList(),
                RecentLocations = recents?.ToList()
            };
        }

        /// <summary>
        /// The static logger is shared by all instances and is used only by GetStatus.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<Converter>();
        /// <summary>
        /// Supplies UtcNow for GetExpirationTime, so renewal checks use this clock instead of the
        /// system clock.
        /// </summary>
        private readonly ISyncContext _syncContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="Converter"/> class.
        /// </summary>
        /// <param name="syncContext">The sync context to use.</param>
        public Converter(ISyncContext syncContext)
        {
            // Construction fails at once without a sync context, because GetRenewable would
            // otherwise fail later.
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
        }

        /// <summary>
        /// The activation state takes precedence, and connection status is consulted only when the
        /// new state is Activated and the old one was not Activating. A null oldData counts as not
        /// Activating. Error is refined by its reason: Success and the two listed account manager
        /// reasons give NotActivated, NetworkError gives its own value, and the rest give
        /// ActivationError. An unlisted disconnect reason throws InvalidOperationException, and an
        /// unlisted connection status or activation state throws ArgumentOutOfRangeException.
        /// </summary>
        private ServiceStatusEnum GetStatus(StateData newData, StateData oldData)
        {
            var result = newData.ActivationState switch
            {
                ActivationStateReply.Types.ActivationState.Unknown => ServiceStatusEnum.ServiceStateUnknown,
                ActivationStateReply.Types.ActivationState.Activating => ServiceStatusEnum.ServiceStateActivating,
                ActivationStateReply.Types.ActivationState.Error => newData.ActivationReason switch
                {
                    ActivationStateReply.Types.Reason.Success => ServiceStatusEnum.ServiceStateNotActivated,
                    ActivationStateReply.Types.Reason.NetworkError => ServiceStatusEnum.ServiceStateNetworkErrorNotActivated,
                    ActivationStateReply.Types.Reason.AccountManagerDeactivated => ServiceStatusEnum.ServiceStateNotActivated,
                    ActivationStateReply.Types.Reason.AccountManagerInitializing => ServiceStatusEnum.ServiceStateNotActivated,
                    _ => ServiceStatusEnum.ServiceStateActivationError
                },
                ActivationStateReply.Types.ActivationState.NotActivated => ServiceStatusEnum.ServiceStateNotActivated,
                ActivationStateReply.Types.ActivationState.ExpiredSubscription or ActivationStateReply.Types.ActivationState.SubscriptionExpired => ServiceStatusEnum.ServiceStateSubscriptionExpired,
                ActivationStateReply.Types.ActivationState.Revoked => ServiceStatusEnum.ServiceStateLicenseRevoked,
                ActivationStateReply.Types.ActivationState.Fraudster => ServiceStatusEnum.ServiceStateFraudster,
                ActivationStateReply.Types.ActivationState.Activated => oldData?.ActivationState == ActivationStateReply.Types.ActivationState.Activating
                    ? ServiceStatusEnum.ServiceStateActivated
                    : newData.ConnectionStatus switch
                    {
                        // The App Service reports NotConnected with its own reasons for the same cases.
                        ConnectionState.Types.Status.Disconnected or ConnectionState.Types.Status.NotConnected => newData.ConnectionReason switch
                        {
                            ConnectionState.Types.Reason.ForcedForgotPassword => ServiceStatusEnum.ServiceStateReady,
                            ConnectionState.Types.Reason.Success or ConnectionState.Types.Reason.AdUserRequest => ServiceStatusEnum.ServiceStateReady,
                            ConnectionState.Types.Reason.Connectionerror or ConnectionState.Types.Reason.AdCannotconnect or ConnectionState.Types.Reason.Error => ServiceStatusEnum.ServiceStateConnectionError,
                            ConnectionState.Types.Reason.DuplicateLicenseUsed or ConnectionState.Types.Reason.AdErrorRestrictionDeviceLimit => ServiceStatusEnum.ServiceStateDuplicateLicenseUsed,
                            ConnectionState.Types.Reason.Connectionsetuperror => ServiceStatusEnum.ServiceStateConnectionSetupError,
                            ConnectionState.Types.Reason.ConnectionErrorDiaServerOffline => ServiceStatusEnum.ServiceStateConnectionErrorDipServerOffline,
                            _ => throw new InvalidOperationException()
                        },
                        ConnectionState.Types.Status.Connecting => ServiceStatusEnum.ServiceStateConnecting,
                        ConnectionState.Types.Status.Connected => ServiceStatusEnum.ServiceStateConnected,
                        ConnectionState.Types.Status.Disconnecting => ServiceStatusEnum.ServiceStateDisconnecting,
                        ConnectionState.Types.Status.Reconnecting => ServiceStatusEnum.ServiceStateReconnecting,
                        _ => throw new ArgumentOutOfRangeException(nameof(newData), newData.ConnectionStatus, null)
                    },
                _ => throw new ArgumentOutOfRangeException(nameof(newData), newData.ActivationState, null)
            };
            // Logs all four fields of both snapshots. With a null oldData the first half prints
            // empty values.
            Log.Debug($"Converted state: " +
                      $" {oldData?.ActivationState}/{oldData?.ActivationReason}," +
                      $"{oldData?.ConnectionStatus}/{oldData?.ConnectionReason}" +
                      $" to {newData.ActivationState}/{newData.ActivationReason}," +
                      $"{newData.ConnectionStatus}/{newData.ConnectionReason}");
            // The result is returned only after logging, so every successful conversion leaves a
            // debug entry.
            return result;
        }

        /// <summary>
        /// The mapping never throws. Reasons without a counterpart, including the upgrade,
        /// validation and most account manager reasons, all become Unknown, as does any value not
        /// listed.
        /// </summary>
        private ServiceStateChangeReason GetReason(ActivationStateReply.Types.Reason reason)
        {
            return reason switch
            {
                ActivationStateReply.Types.Reason.Success => ServiceStateChangeReason.Success,
                ActivationStateReply.Types.Reason.InvalidJson => ServiceStateChangeReason.InvalidJson,
                ActivationStateReply.Types.Reason.InvalidParams => ServiceStateChangeReason.InvalidParams,
                ActivationStateReply.Types.Reason.AuthenticationFailed => ServiceStateChangeReason.AuthenticationFailed,
                ActivationStateReply.Types.Reason.ServerError => ServiceStateChangeReason.ServerError,
                ActivationStateReply.Types.Reason.Throttled => ServiceStateChangeReason.Throttled,
                ActivationStateReply.Types.Reason.Unknown => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.NetworkError => ServiceStateChangeReason.NetworkError,
                ActivationStateReply.Types.Reason.FreeTrialIncorrectEmail => ServiceStateChangeReason.FreeTrialIncorrectEmail,
                ActivationStateReply.Types.Reason.FreeTrialDeviceSeen => ServiceStateChangeReason.FreeTrialDeviceSeen,
                ActivationStateReply.Types.Reason.FreeTrialEmailSeen => ServiceStateChangeReason.FreeTrialEmailSeen,
                ActivationStateReply.Types.Reason.FreeTrialAlreadySubscribed => ServiceStateChangeReason.FreeTrialAlreadySubscribed,
                ActivationStateReply.Types.Reason.FreeTrialRejected => ServiceStateChangeReason.FreeTrialRejected,
                ActivationStateReply.Types.Reason.ForcedSignOut => ServiceStateChangeReason.ForcedSignOut,
                ActivationStateReply.Types.Reason.UpgradeRequired => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.UpgradeNotReady => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.InvalidReceipt => ServiceStateChangeReason.InvalidReceipt,
                ActivationStateReply.Types.Reason.AssociatedReceipt => ServiceStateChangeReason.AssociatedReceipt,
                ActivationStateReply.Types.Reason.IapPaymentVerificationFailed => ServiceStateChangeReason.IAPPaymentVerificationFailed,
                ActivationStateReply.Types.Reason.IapPaymentParameterMissing => ServiceStateChangeReason.IAPPaymentParameterMissing,
                ActivationStateReply.Types.Reason.IapPaymentInvalidEmail => ServiceStateChangeReason.IAPPaymentInvalidEmail,
                ActivationStateReply.Types.Reason.IapPaymentCannotApplyToUser => ServiceStateChangeReason.IAPPaymentCannotApplyToUser,
                ActivationStateReply.Types.Reason.IapPaymentNoUnappliedPayment => ServiceStateChangeReason.IAPPaymentNoUnappliedPayment,
                ActivationStateReply.Types.Reason.VpnRootInvalid => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.SubscriptionInvalid => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.RecommendedCountriesInvalid => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.LicenseValidated => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.LicenseFailedValidation => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.BusinessLicenseRejected => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.AccountManagerDeactivated => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.AccountManagerRestarted => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.FreeTrialAccessDenied => ServiceStateChangeReason.Unknown,
                ActivationStateReply.Types.Reason.AccountManagerInitializing => ServiceStateChangeReason.AccountManagerInitializing,
                _ => ServiceStateChangeReason.Unknown
            };
        }

        /// <summary>
        /// Revoked is grouped with Activated here, so a revoked paid subscription reports ACTIVE.
        /// The expired states report REVOKED for a paid subscription and FREE_TRIAL_EXPIRED for a
        /// trial. Within GetSubscription the NONE branch is never reached, because HasSubscription
        /// admits only these four states.
        /// </summary>
        private SubscriptionStatusType GetSubscriptionStatus(AppService.Grpc.Subscription subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            if (activationState.IsOneOf(ActivationStateReply.Types.ActivationState.Activated, ActivationStateReply.Types.ActivationState.Revoked))
            {
                return subscription.FreeTrialStatus == AppService.Grpc.Subscription.Types.FreeTrialStatus.None
                    ? SubscriptionStatusType.ACTIVE
                    : SubscriptionStatusType.FREE_TRIAL_ACTIVE;
            }

            if (activationState.IsOneOf(ActivationStateReply.Types.ActivationState.ExpiredSubscription, ActivationStateReply.Types.ActivationState.SubscriptionExpired))
            {
                return subscription.FreeTrialStatus == AppService.Grpc.Subscription.Types.FreeTrialStatus.None
                    ? SubscriptionStatusType.REVOKED
                    : SubscriptionStatusType.FREE_TRIAL_EXPIRED;
            }

            return SubscriptionStatusType.NONE;
        }

        /// <summary>
        /// Gatekeeper for GetSubscription, which returns the NONE DTO whenever this is false.
        /// </summary>
        private static bool HasSubscription(AppService.Grpc.Subscription subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            // Subscription data counts only in the states GetSubscriptionStatus maps.
            return subscription != null &&
                   activationState.IsOneOf(ActivationStateReply.Types.ActivationState.Activated,
                                           ActivationStateReply.Types.ActivationState.Revoked,
                                           ActivationStateReply.Types.ActivationState.ExpiredSubscription,
                                           ActivationStateReply.Types.ActivationState.SubscriptionExpired);
        }

        /// <summary>
        /// Only the Activated state can be renewable; Revoked cannot. Because &amp;&amp; binds
        /// tighter than ||, this reads as (cycle 1 and under 10 days) or (cycle above 1 and under
        /// 45 days). For example, cycle 12 with 30 days left is true, while cycle 1 with 30 days
        /// left is false. A cycle of 0 or less is never renewable, and an expiry already past gives
        /// a negative span, which passes either threshold.
        /// </summary>
        private bool GetRenewable(AppService.Grpc.Subscription subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            return activationState == ActivationStateReply.Types.ActivationState.Activated &&
                   (subscription.BillingCycle == 1
                    && GetExpirationTime(subscription) < TimeSpan.FromDays(10) ||
                    subscription.BillingCycle > 1
                    && GetExpirationTime(subscription) < TimeSpan.FromDays(45));
        }

        /// <summary>
        /// Returns the time left until expiry and is negative once the expiry has passed; it is
        /// called up to twice per GetRenewable, reading the clock each time.
        /// </summary>
        private TimeSpan GetExpirationTime(AppService.Grpc.Subscription subscription)
        {
            var expiration = subscription.Expiry.ToDateTime();
            var now = _syncContext.UtcNow;
            return expiration - now;
        }

        /// <inheritdoc />
        public Preferences GetPreferences(Preferences currentPreferences, IEnumerable<Parameter> newParameters)
        {
            // The result starts from the CloneJson output of the current preferences and is then
            // modified. Parameters are applied in order, so a repeated case lets the last one win,
            // and any case not listed leaves the result unchanged.
            var result = ObjectExtensions.CloneJson(currentPreferences);
            foreach (var pair in newParameters)
            {
                switch (pair.ParameterCase)
                {
                    case Parameter.ParameterOneofCase.EnableSoldavel:
                        result.EnableSoldavel = pair.EnableSoldavel;
                        break;
                    case Parameter.ParameterOneofCase.EnableLogging:
                        result.EnableLogging = pair.EnableLogging;
                        break;
                    case Parameter.ParameterOneofCase.UiAutoConnectOnLaunch:
                        result.Autoconnect = pair.UiAutoConnectOnLaunch;
                        break;
                    case Parameter.ParameterOneofCase.UiStartMinimized:
                        result.StartUIMinimized = pair.UiStartMinimized;
                        break;
                    case Parameter.ParameterOneofCase.UiLaunchOnStartup:
                        result.LaunchOnStartup = pair.UiLaunchOnStartup;
                        break;
                    case Parameter.ParameterOneofCase.NetworkLockEnabled:
                        // The flag collapses the level to 1 or 0, so an enabled level above 1
                        // comes back as 1. GetParameters sends any level above 0 as true.
                        result.TrafficGuardLevel = pair.NetworkLockEnabled ? 1 : 0;
                        break;
                    case Parameter.ParameterOneofCase.NetworkLockAllowLocal:
                        result.AllowLANThroughTrafficGuard = pair.NetworkLockAllowLocal;
                        break;
                    case Parameter.ParameterOneofCase.NetworkLockDisableIpv6:
                        result.DisableIpv6 = pair.NetworkLockDisableIpv6;
                        break;
                    case Parameter.ParameterOneofCase.LightwayCipher:
                        result.LightwayCipher = pair.LightwayCipher.ToClassicObject();
                        break;
                    case Parameter.ParameterOneofCase.Protocol:
                        result.Protocol = pair.Protocol.ToClassicObject();
                        break;
                    case Parameter.ParameterOneofCase.SplitTunnelMode:
                        // Writes into the existing SplitTunneling object, so the cloned
                        // preferences must already hold one.
                        result.SplitTunneling.Mode = pair.SplitTunnelMode.ToClassicObject();
                        break;
                    case Parameter.ParameterOneofCase.ClientAutoUpdateEnabled:
                        result.ClientAutoUpdateEnabled = pair.ClientAutoUpdateEnabled;
                        break;
                    case Parameter.ParameterOneofCase.SplitTunnelApplications:
                        // All three app sets are replaced wholesale, mirroring
                        // GetSplitTunnelApplications: internet applications go to BlacklistedApps,
                        // VPN applications to WhitelistedApps and manual applications to
                        // ManualApps.
                        result.SplitTunneling.BlacklistedApps = GetSplitTunnelAppInfos(pair.SplitTunnelApplications.InternetApplications);
                        result.SplitTunneling.WhitelistedApps = GetSplitTunnelAppInfos(pair.SplitTunnelApplications.VpnApplications);
                        result.SplitTunneling.ManualApps = GetSplitTunnelAppInfos(pair.SplitTunnelApplications.ManualApplications);
                        break;
                    case Parameter.ParameterOneofCase.ThreatManagerSettings:
                        // The incoming message object is stored as it is, whereas GetParameters
                        // builds a new one field by field.
                        result.ThreatManagerSettings = pair.ThreatManagerSettings;
                        break;
                    case Parameter.ParameterOneofCase.EnableLightwayTurbo:
                        result.EnableLightwayTurbo = pair.EnableLightwayTurbo;
                        break;
                    case Parameter.ParameterOneofCase.PkfTunnels:
                        result.PkfTunnels = pair.PkfTunnels;
                        break;
                    case Parameter.ParameterOneofCase.EnableSendConnectionErrors:
                        result.EnableSendConnectionErrors = pair.EnableSendConnectionErrors;
                        break;
                    case Parameter.ParameterOneofCase.EnableSystrayNotifications:
                        result.NotificationEnabled = pair.EnableSystrayNotifications;
                        break;
                }
            }

            return result;
        }

        private SortedSet<SplitTunnelingApplicationInfo> GetSplitTunnelAppInfos(RepeatedField<SplitTunnelApplication> applications)
        {
            // The SortedSet orders entries by SplitTunnelingApplicationInfo's own comparison, so
            // applications that compare equal collapse to one entry.
            var result = new SortedSet<SplitTunnelingApplicationInfo>();
            foreach (var application in applications)
            {
                result.Add(new SplitTunnelingApplicationInfo
                {
                    Name = application.ApplicationName,
                    Path = application.ApplicationPath
                });
            }

            return result;
        }

        /// <inheritdoc />
        public IEnumerable<Parameter> GetParameters(Preferences preferences)
        {
            // Every call emits all 18 parameters, one for each case GetPreferences handles, so
            // sending the result back applies every setting. The == true comparisons turn nullable
            // values into plain bools, with null becoming false. A null TrafficGuardLevel likewise
            // makes NetworkLockEnabled false.
            return new[]
            {
                new Parameter {EnableSoldavel = preferences.EnableSoldavel == true},
                new Parameter {EnableLogging = preferences.EnableLogging},
                new Parameter {UiAutoConnectOnLaunch = preferences.Autoconnect},
                new Parameter {UiStartMinimized = preferences.StartUIMinimized},
                new Parameter {UiLaunchOnStartup = preferences.LaunchOnStartup},
                new Parameter { NetworkLockEnabled = (preferences.TrafficGuardLevel > 0) == true },
                new Parameter {NetworkLockAllowLocal = preferences.AllowLANThroughTrafficGuard == true},
                new Parameter {NetworkLockDisableIpv6 = preferences.DisableIpv6 == true},
                new Parameter {LightwayCipher = preferences.LightwayCipher.ToGrpcObject()},
                new Parameter {Protocol = preferences.Protocol.ToGrpcObject()},
                new Parameter {SplitTunnelMode = preferences.SplitTunneling.Mode.ToGrpcObject()},
                new Parameter {ClientAutoUpdateEnabled = preferences.ClientAutoUpdateEnabled},
                new Parameter
                {
                    SplitTunnelApplications = GetSplitTunnelApplications(
                        preferences.SplitTunneling.BlacklistedApps, 
                        preferences.SplitTunneling.WhitelistedApps, 
                        preferences.SplitTunneling.ManualApps)
                },
                new Parameter
                {
                    ThreatManagerSettings = new BrabeZa.Common.Shared.ThreatManagerSettings
                    {
                        BlockAds = preferences.ThreatManagerSettings?.BlockAds ?? false,
                        BlockMaliciousSites = preferences.ThreatManagerSettings?.BlockMaliciousSites ?? false,
                        BlockAdultsSites = preferences.ThreatManagerSettings?.BlockAdultsSites ?? false,
                        BlockTrackers = preferences.ThreatManagerSettings?.BlockTrackers ?? false
                    }
                },
                new Parameter {EnableLightwayTurbo = preferences.EnableLightwayTurbo},
                new Parameter {PkfTunnels = preferences.PkfTunnels},
                new Parameter {EnableSendConnectionErrors = preferences.EnableSendConnectionErrors},
                new Parameter {EnableSystrayNotifications = preferences.NotificationEnabled}
            };
        }

        private SplitTunnelApplications GetSplitTunnelApplications(SortedSet<SplitTunnelingApplicationInfo> blacklistedApps, SortedSet<SplitTunnelingApplicationInfo> whitelistedApps,
            SortedSet<SplitTunnelingApplicationInfo> manualApps)
        {
            // Each set feeds its own repeated field, in the set's sort order: blacklisted to
            // InternetApplications, whitelisted to VpnApplications and manual to
            // ManualApplications. Any null set throws when it is enumerated.
            var sto = new SplitTunnelApplications();
            foreach (var blacklistApp in blacklistedApps)
            {
                sto.InternetApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = blacklistApp.Name,
                    ApplicationPath = blacklistApp.Path
                });
            }

            foreach (var whitelistApp in whitelistedApps)
            {
                sto.VpnApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = whitelistApp.Name,
                    ApplicationPath = whitelistApp.Path
                });
            }

            foreach (var manualApp in manualApps)
            {
                sto.ManualApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = manualApp.Name,
                    ApplicationPath = manualApp.Path
                });
            }

            return sto;
        }

        /// <inheritdoc />
        public NetworkStatus GetNetworkStatus(AppInternetConnectivityState state)
        {
            // NetworkStatusUnknown maps to None, and any value not listed throws instead of
            // falling back to a default.
            return state switch
            {
                AppInternetConnectivityState.NetworkStatusUnknown => NetworkStatus.None,
                AppInternetConnectivityState.CaptivePortal => NetworkStatus.CaptivePortal,
                AppInternetConnectivityState.NotSure => NetworkStatus.NotSure,
                AppInternetConnectivityState.NoInternet => NetworkStatus.NoInternet,
                AppInternetConnectivityState.HasInternet => NetworkStatus.HasInternet,
                _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
            };
        }
    }
}
