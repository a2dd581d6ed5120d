/*
 * Translates App Service gRPC replies into the helper's own models. GetStatus folds activation and
 * connection state into one ServiceStatus. GetLocations flattens the continent, country and
 * location tree, adds dedicated-IP entries, and derives the recent, recommended and smart ids. The
 * other public methods each map a single reply: current location, subscription, preferences or
 * network change. The only state is the injected logger and time service; the clock is read only
 * when subscription renewability is worked out, so that result can change between calls with the
 * same input. Most enum mappings throw ArgumentOutOfRangeException on unlisted values, while the
 * free-trial and payment-method mappings fall back to a default.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Extensions;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using BrabeZa.BrowserHelper.Services.Adapter.Subscriptions;
using BrabeZa.Common.Shared.System;
using gRPC = BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter
{
    public partial class Converter : IConverter
    {
        /// <summary>
        /// Used only to log a debug line when the current location cannot be found in the location
        /// tree.
        /// </summary>
        private readonly ILogger<Converter> _logger;
        /// <summary>
        /// Supplies UtcNow for the time-to-expiry check that decides whether a subscription is
        /// renewable.
        /// </summary>
        private readonly ITimeService _timeService;

        public Converter(ILogger<Converter> logger, ITimeService timeService)
        {
            _logger = logger;
            _timeService = timeService;
        }

        /// <summary>
        /// Activation state is checked first, and connection state is consulted only when
        /// activation is Activated. oldData matters only for the Activating-to-Activated step. For
        /// example, old Activating and new Activated with connection Connected yields Activated,
        /// not Connected. A null oldData, as on a first snapshot, skips that branch and goes
        /// straight to the connection status. Unlisted activation, status or reason values throw.
        /// </summary>
        public ServiceStatus GetStatus(StateData? oldData, StateData newData)
        {
            return newData.Activation.State switch
            {
                ActivationStateReply.Types.ActivationState.Unknown => ServiceStatus.Unknown,
                ActivationStateReply.Types.ActivationState.Activating => ServiceStatus.Activating,
                // The App Service reports the signed-out state as NotActivated.
                ActivationStateReply.Types.ActivationState.NotActivated => ServiceStatus.NotActivated,
                ActivationStateReply.Types.ActivationState.ActivationFailed => newData.Activation.Reason switch
                {
                    ActivationStateReply.Types.Reason.Unknown => ServiceStatus.NotActivated,
                    ActivationStateReply.Types.Reason.NetworkError => ServiceStatus.ActivationNetworkError,
                    ActivationStateReply.Types.Reason.UserNotFound => ServiceStatus.NotActivated,
                    ActivationStateReply.Types.Reason.LicenseRevokedReactivationDeny => ServiceStatus.NotActivated,
                    _ => ServiceStatus.ActivationError
                },
                ActivationStateReply.Types.ActivationState.SubscriptionExpired => ServiceStatus.SubscriptionExpired,
                ActivationStateReply.Types.ActivationState.LicenseRevoked => ServiceStatus.LicenseRevoked,
                ActivationStateReply.Types.ActivationState.Fraudster => ServiceStatus.Fraudster,
                ActivationStateReply.Types.ActivationState.Activated => oldData?.Activation.State == ActivationStateReply.Types.ActivationState.Activating
                    ? ServiceStatus.Activated
                    : newData.Connection.Status switch
                    {
                        // The App Service reports the tunnel down as NotConnected, with its own reasons for the same cases.
                        gRPC.ConnectionState.Types.Status.Disconnected or gRPC.ConnectionState.Types.Status.NotConnected => newData.Connection.Reason switch
                        {
                            gRPC.ConnectionState.Types.Reason.Interrupted => ServiceStatus.Ready,
                            gRPC.ConnectionState.Types.Reason.Requested or gRPC.ConnectionState.Types.Reason.Success or gRPC.ConnectionState.Types.Reason.AdUserRequest => ServiceStatus.Ready,
                            gRPC.ConnectionState.Types.Reason.NetworkChanged or gRPC.ConnectionState.Types.Reason.AdCannotconnect or gRPC.ConnectionState.Types.Reason.Error => ServiceStatus.ConnectionError,
                            gRPC.ConnectionState.Types.Reason.SelfInterference or gRPC.ConnectionState.Types.Reason.AdErrorRestrictionDeviceLimit => ServiceStatus.DuplicateLicenseUsed,
                            _ => throw new ArgumentOutOfRangeException(nameof(newData), newData.Connection.Reason, null) 
                        },
                        gRPC.ConnectionState.Types.Status.Connecting => ServiceStatus.Connecting,
                        gRPC.ConnectionState.Types.Status.Connected => ServiceStatus.Connected,
                        gRPC.ConnectionState.Types.Status.Disconnecting => ServiceStatus.Disconnecting,
                        gRPC.ConnectionState.Types.Status.Reconnecting => ServiceStatus.Reconnecting,
                        _ => throw new ArgumentOutOfRangeException(nameof(newData), newData.Connection.Status, null)
                    },
                _ => throw new ArgumentOutOfRangeException(nameof(newData), newData.Activation.State, null)
            };
        }

        /// <summary>
        /// Builds one flat list: every tree location first, then the dedicated-IP entries. The
        /// order matters because the smart id falls back to the first entry. smartLocation may be
        /// null. The recent ids are computed lazily and are only materialised in the returned
        /// LocationData, so a bad recent place throws at that point.
        /// </summary>
        public LocationData GetLocations(
            VpnRoot vpnRoot,
            IReadOnlyCollection<Place> recents,
            gRPC.Location smartLocation,
            VpnProtocol protocol,
            IReadOnlyCollection<DipLocation> dipGrpcLocations)
        {
            // Get all locations without recommended:
            var grpcLocations = vpnRoot.Continents.SelectMany(
                continent => continent.Countries,
                (continent, country) => new { continent, country })
                .SelectMany(c => c.country.Locations,
                (c, location) => (location, c.country, c.continent));

            // Flatten grpcRecommendedCountries into grpcRecommendedLocations
            var grpcRecommendedLocations = vpnRoot.RecommendedCountries
                .SelectMany(x => x.Locations)
                .ToList();

            // Regular entries map the continent name to region and the country name to country.
            // Recommended is a linear search over the flattened recommended list for every
            // location, so the cost is locations times recommended entries.
            var locations = grpcLocations.Select(x => new BrabeZa.BrowserHelper.Services.Adapter.Locations.Location(
                id: x.location.Id,
                name: x.location.Name,
                region: x.continent!.Name,
                country: x.country.Name,
                countryCode: x.country.Code,
                recommended: grpcRecommendedLocations.Any(location => location.Id == x.location.Id),
                protocols: protocol,
                isDip: false,
                ip: string.Empty)).ToList();

            // Dedicated-IP entries keep the region field empty and put the English country name
            // in country. They take the icon path as their country code, so that path must be a
            // culture name that RegionInfo accepts, or this throws. Their protocol is always Auto
            // and they are never recommended.
            var dipLocations = dipGrpcLocations.Select(x => new BrabeZa.BrowserHelper.Services.Adapter.Locations.Location(
                id: x.Location.Id,
                name: x.Location.Name,
                region: string.Empty,
                country: GetCountryNameFromCountryCode(x.Location.IconPath),
                countryCode: x.Location.IconPath,
                recommended: false,
                protocols: VpnProtocol.Auto,
                isDip: true,
                ip: x.Ip
            ));
            
            // Dedicated-IP entries go after the regular ones, so they become the fallback smart
            // location only when the tree has no locations.
            locations.AddRange(dipLocations);
            
            var recentIds = recents.Select(x => x switch
            {
                { PlaceCase: Place.PlaceOneofCase.Country } => x.Country.Locations.FirstOrDefault()?.Id ?? 0,
                { PlaceCase: Place.PlaceOneofCase.Location } => x.Location.Id,
                { PlaceCase: Place.PlaceOneofCase.DipLocation } => ulong.Parse(x.DipLocation.Ip.Replace(".", string.Empty)),
                _ => throw new ArgumentOutOfRangeException("Unknown place: " + x)
            });

            // The comparison is lifted to nullable, so a null smartLocation matches no entry and
            // selectedLocation stays null.
            var selectedLocation = locations.FirstOrDefault(x => x.Id == smartLocation?.Id);
            // Falls back to the first entry's id when the smart location is absent or not in the
            // list, and becomes null only when the list is empty.
            var selectedLocationId = selectedLocation?.Id ?? locations.FirstOrDefault()?.Id;

            // Recommended ids are read back from the built list, so dedicated-IP entries never
            // appear there and the ids keep list order.
            return new LocationData(
                locations: locations,
                recentLocationsIds: recentIds.ToArray() ?? Array.Empty<ulong>(),
                recommendedLocationIds: locations.Where(x => x.Recommended).Select(x => x.Id).ToArray(),
                smartLocationId: selectedLocationId);
        }

        /// <summary>
        /// Dispatches on the oneof case of the place. A place whose case is unset throws rather
        /// than returning null.
        /// </summary>
        public CurrentLocation GetCurrentLocation(VpnRoot root, Place place, gRPC.Location smartLocation)
        {
            // A null root, or no place yet (the service has no current location), gives null.
            if (root == null || place == null)
            {
                return null;
            }

            return place switch
            {
                { PlaceCase: Place.PlaceOneofCase.Location } => GetCurrentLocation(root, place.Location, smartLocation),
                { PlaceCase: Place.PlaceOneofCase.Country } => GetCurrentCountry(place.Country),
                { PlaceCase: Place.PlaceOneofCase.DipLocation } =>
                    GetCurrentDipLocation(place.DipLocation),
                _ => throw new ArgumentOutOfRangeException(nameof(place.PlaceCase), place.PlaceCase, "")
            };
        }

        /// <summary>
        /// Returns Subscription.None when there is no subscription or when CanHaveSubscription
        /// rejects the activation state. Otherwise it copies fields across. Expiry is turned into a
        /// Unix timestamp, and renewable and status also depend on activationState.
        /// </summary>
        public Subscriptions.Subscription GetSubscription(gRPC.Subscription? subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            if (subscription == null || !CanHaveSubscription(activationState))
            {
                return Subscriptions.Subscription.None;
            }

            return new Subscriptions.Subscription(
                autoBill: subscription.IsAutoBill,
                billingCycle: subscription.BillingCycle,
                expirationTime: subscription.Expiry.ToDateTime().ToUnixTimestamp(),
                freeTrialType: subscription.FreeTrialStatus switch
                {
                    gRPC.Subscription.Types.FreeTrialStatus.SingleDevice => FreeTrialType.SingleDevice,
                    gRPC.Subscription.Types.FreeTrialStatus.MultiDevice => FreeTrialType.MultiDevice,
                    _ => FreeTrialType.None
                },
                isUsingInAppPurchase: subscription.IsUsingInAppPurchase,
                lastAutoBillFailure: subscription.IsLastAutoBillFailure,
                paymentMethod: subscription.CurrentPaymentMethod switch
                {
                    gRPC.Subscription.Types.PaymentMethod.Unknown => PaymentMethod.Unknown,
                    gRPC.Subscription.Types.PaymentMethod.CreditCard => PaymentMethod.CreditCard,
                    gRPC.Subscription.Types.PaymentMethod.Paypal => PaymentMethod.PayPal,
                    gRPC.Subscription.Types.PaymentMethod.Bitpay => PaymentMethod.BitPay,
                    gRPC.Subscription.Types.PaymentMethod.Android => PaymentMethod.Android,
                    gRPC.Subscription.Types.PaymentMethod.AppStoreNonRenewable => PaymentMethod.AppStoreNonRenewable,
                    gRPC.Subscription.Types.PaymentMethod.AppStoreAutoRenewable => PaymentMethod.AppStoreAutoRenewable,
                    gRPC.Subscription.Types.PaymentMethod.Paymentwall => PaymentMethod.PaymentWall,
                    _ => PaymentMethod.Unknown
                },
                planType: subscription.IsBusiness ? PlanType.Business : PlanType.Consumer,
                referralUrl: subscription.ReferralUrl,
                websiteUrl: subscription.WebsiteUrl,
                renewable: CanRenew(subscription, activationState),
                status: GetSubscriptionStatus(subscription, activationState),
                subscriptionId: subscription.Id.ToString(),
                userExperimentBuckets: subscription.ExperimentBuckets
            );
        }

        /// <summary>
        /// Only Protocol parameters are applied and every other parameter case is ignored. If
        /// several Protocol parameters arrive, the last one wins. An empty sequence returns the
        /// clone with no changes.
        /// </summary>
        public Preferences GetPreferences(Preferences currentPreferences,
            IEnumerable<Parameter> newParameters)
        {
            var updatedPreferences = currentPreferences.Clone();

            foreach (var parameter in newParameters)
            {
                if (parameter.ParameterCase == Parameter.ParameterOneofCase.Protocol)
                {
                    updatedPreferences.PreferredProtocol = GetProtocol(parameter.Protocol);
                }
            }
            
            return updatedPreferences;
        }

        /// <summary>
        /// Maps the connectivity state to the lower-case text carried by the event. Unlisted values
        /// throw.
        /// </summary>
        public NetworkChangeEvent GetNetworkChangeEvent(AppInternetConnectivityState argState)
        {
            string state = argState switch
            {
                AppInternetConnectivityState.CaptivePortal => "captive portal",
                AppInternetConnectivityState.NotSure => "not sure",
                AppInternetConnectivityState.NoInternet => "no internet",
                AppInternetConnectivityState.HasInternet => "has internet",
                _ => throw new ArgumentOutOfRangeException(nameof(argState), argState, null)
            };
            return new NetworkChangeEvent(state);
        }

        /// <summary>
        /// Scans every continent's countries for the first one containing a location with this id.
        /// If none is found, it logs at debug level and throws a plain Exception, which
        /// GetCurrentLocation passes on. isSmartLocation is false when smartLocation is null. The
        /// id is passed on as a string and the dedicated-IP fields are left empty.
        /// </summary>
        private CurrentLocation GetCurrentLocation(VpnRoot root, gRPC.Location current, gRPC.Location smartLocation)
        {
            // find it manually since we are using ids
            var country = root.Continents.SelectMany(x => x.Countries)
                .FirstOrDefault(c => c.Locations.Any(l => l.Id == current.Id));
            if (country == null)
            {
                _logger.LogDebug($"Current location is missing in VpnRoot: {current}");
                throw new Exception("Can't find current location's country");
            }

            var isSmartLocation = smartLocation?.Id == current.Id;
            return new CurrentLocation(
                current.Id.ToString(), current.Name, false, country.Name, country.Code, isSmartLocation,
                false, "");
        }

        /// <summary>
        /// A country place uses its own name both as the location name and as the country, and sets
        /// the country flag. It is never marked smart.
        /// </summary>
        private CurrentLocation GetCurrentCountry(Country current)
        {
            return new CurrentLocation(
                current.Id, current.Name, true, current.Name, current.Code, false, false, "");
        }

        /// <summary>
        /// Uses the activation state together with the free-trial status. For example, Activated
        /// with FreeTrialStatus None gives Active, and SubscriptionExpired with a multi-device
        /// trial gives FreeTrialExpired. Any other activation state gives None.
        /// </summary>
        private SubscriptionStatusType GetSubscriptionStatus(
            gRPC.Subscription subscription,
            ActivationStateReply.Types.ActivationState activationState)
        {
            switch (activationState)
            {
                // NOTE: BrabeZa iOS app considers revoked subscriptions as active
                // All other clients consider revoked subscriptions as revoked
                // We are following iOS app behaviour in IOS-1629
                case ActivationStateReply.Types.ActivationState.Activated:
                case ActivationStateReply.Types.ActivationState.LicenseRevoked:
                    return subscription.FreeTrialStatus == gRPC.Subscription.Types.FreeTrialStatus.None ?
                        SubscriptionStatusType.Active : SubscriptionStatusType.FreeTrialActive;

                case ActivationStateReply.Types.ActivationState.SubscriptionExpired:
                    return subscription.FreeTrialStatus == gRPC.Subscription.Types.FreeTrialStatus.None
                        ? SubscriptionStatusType.Revoked
                        : SubscriptionStatusType.FreeTrialExpired;

                default:
                    return SubscriptionStatusType.None;
            }
        }

        /// <summary>
        /// The country name comes from the icon path through RegionInfo, so this throws when that
        /// path is not a region name RegionInfo accepts. The dedicated-IP flag is set and the IP is
        /// carried through.
        /// </summary>
        private CurrentLocation GetCurrentDipLocation(DipLocation dipLocation)
        {
            return new CurrentLocation(
                dipLocation.Location.Id.ToString(), dipLocation.Location.Name, false, GetCountryNameFromCountryCode(dipLocation.Location.IconPath), dipLocation.Location.IconPath, false,
                true, dipLocation.Ip);
        }

        /// <summary>
        /// A subscription can be renewed only while activation is Activated, on top of the
        /// time-to-expiry rule.
        /// </summary>
        private bool CanRenew(gRPC.Subscription subscription, ActivationStateReply.Types.ActivationState activationState)
        {
            return activationState == ActivationStateReply.Types.ActivationState.Activated && IsRenewable(subscription);
        }

        private bool IsRenewable(gRPC.Subscription subscription)
        {
            // && binds tighter than ||, so there are two separate windows. A billing cycle of 1 is
            // renewable when less than 10 days remain, and a longer cycle when less than 45 days
            // remain. For example, cycle 12 with 30 days left gives true. Cycle 0 is never
            // renewable. An expiry already in the past gives a negative span, which passes either
            // test.
            return subscription.BillingCycle == 1 && GetExpirationTime(subscription) < TimeSpan.FromDays(10) ||
                   subscription.BillingCycle > 1 && GetExpirationTime(subscription) < TimeSpan.FromDays(45);
        }

        /// <summary>
        /// Positive while expiry lies ahead of the time service's UtcNow. Protobuf
        /// Timestamp.ToDateTime returns a UTC DateTime, so both sides are UTC.
        /// </summary>
        private TimeSpan GetExpirationTime(gRPC.Subscription subscription)
        {
            return subscription.Expiry.ToDateTime() - _timeService.UtcNow;
        }

        /// <summary>
        /// Maps wire protocols one to one onto VpnProtocol. Any value not listed throws.
        /// </summary>
        private VpnProtocol GetProtocol(gRPC.Protocol protocol) =>
            protocol switch
            {
                Protocol.Auto => VpnProtocol.Auto,
                Protocol.LightwayUdp => VpnProtocol.LightwayUdp,
                Protocol.LightwayTcp => VpnProtocol.LightwayTcp,
                Protocol.OpenvpnUdp => VpnProtocol.OpenVpnUdp,
                Protocol.OpenvpnTcp => VpnProtocol.OpenVpnTcp,
                Protocol.Ikev2 => VpnProtocol.Ikev2,    
                Protocol.L2Tp => VpnProtocol.L2Tp,  
                // Protocol.UnknownProtocol is the contract's alias of Protocol.Auto (0), so it maps to Auto above.
                Protocol.Wireguard => VpnProtocol.WireGuard,
                _ => throw new ArgumentOutOfRangeException(nameof(protocol), protocol, null)
            };
        /// <summary>
        /// RegionInfo accepts region or culture names such as "de", which gives "Germany", and
        /// throws ArgumentException for names it does not know.
        /// </summary>
        private string GetCountryNameFromCountryCode(string countryCode)
        {
            var region = new RegionInfo(countryCode);
            return region.EnglishName;
        }
    }
}
