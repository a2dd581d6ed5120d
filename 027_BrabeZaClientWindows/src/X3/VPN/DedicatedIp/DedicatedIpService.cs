/*
 * Wraps app-service gRPC calls for dedicated IP subscriptions and maps their replies into the
 * client's status, location and country models. Each public method gets a client from the factory,
 * awaits one request and converts the reply, so no state carries over between calls beyond the
 * three injected services. ToDipLocation is shared by the status and location-list paths.
 * GetExpireText picks a localized expiry sentence from the subscription and billing status.
 * Recommended locations are checked against the IDs the server says the subscription supports.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    using GetSupportedDipLocationsReply = BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply;
    using GetSupportedDipLocationsRequest = BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest;
    using Location = BrabeZa.Client.Engine.Services.Location;
    using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;
    using LocationType = BrabeZa.Client.Engine.Services.LocationType;

    internal class DedicatedIpService : IDedicatedIpService
    {
        private readonly ILocationsService _locationsService;
        private readonly IAppServiceClientFactory _clientFactory;
        private readonly ILocationLanguageService _locationLanguageService;

        public DedicatedIpService(ILocationsService locationsService, IAppServiceClientFactory clientFactory,
            ILocationLanguageService locationLanguageService)
        {
            _locationsService = locationsService;
            _clientFactory = clientFactory;
            _locationLanguageService = locationLanguageService;
        }

        /// <summary>
        /// Asks the server to refresh dedicated IP subscriptions and passes its found and timeout
        /// flags through unchanged for the caller to branch on.
        /// </summary>
        public async Task<(bool IsDipFound, bool IsTimeout)> RefreshSubscription()
        {
            var response = await _clientFactory.GetClient()
                .RefreshDipSubscriptionsAsync(new Empty());

            return (response.IsDipFound, response.IsTimeout);
        }

        /// <summary>
        /// Only the first entry in DipInformations is used, and an empty list returns null, which
        /// callers read as no dedicated IP.
        /// </summary>
        public async Task<DedicatedIpInfo> GetStatusAsync()
        {
            var response = await _clientFactory.GetClient().GetAllDipInformationAsync(new Empty());

            var dipInformation = response.DipInformations.FirstOrDefault();
            if (dipInformation == null)
            {
                return null;
            }

            var dipLocation = dipInformation.UnlockedLicense;
            DedicatedIpInfo dip = new DedicatedIpInfo();
            dip.SubscriptionId = dipInformation.SubscriptionId;
            // SubscriptionCode is the text after the last colon, so "a:b:XYZ" gives "XYZ", and an
            // ID with no colon comes back whole.
            dip.SubscriptionCode = dipInformation.SubscriptionId.Split(':').Last();
            dip.Status = dipInformation.DipSubscriptionStatus;
            // UnlockedLicense is null until a location is unlocked, and then DipLocation and
            // Address both stay null.
            dip.DipLocation = dipLocation == null ? null : ToDipLocation(dipLocation);
            dip.AccessCode = dipInformation.AccessCode;
            dip.Address = dipInformation.UnlockedLicense?.Ip;
            dip.Expires = GetExpireText(dipInformation.DipSubscriptionStatus, dipInformation.BillingStatus,
                dipInformation.BillingDate);
            return dip;
        }

        /// <summary>
        /// Builds candidates from the recent locations plus the default location, keeps those the
        /// subscription supports, and returns at most two.
        /// </summary>
        public async Task<(bool IsSuccessful, Location[] Locations)> GetRecommendedLocationsAsync(
            string dipSubscriptionId)
        {
            var response = await _clientFactory.GetClient()
                .GetSupportedDipLocationsAsync(
                    new GetSupportedDipLocationsRequest { DipSubscriptionId = dipSubscriptionId });

            // Server location IDs are numeric, so they are turned into strings to match the string
            // Id of client locations.
            var dipSupportedIds = response.Countries.SelectMany(country => country.Locations)
                .Select(x => x.Id.ToString())
                .ToList();
            var recentLocations = _locationsService.RecentLocations;
            var smartLocations = _locationsService.DefaultLocation;

            var locations = new List<Location>();
            locations.AddRange(recentLocations);
            // The default is added only if no recent location has its Id, so it is never listed
            // twice. With recents [A, B], a default of B gives [A, B] and a default of C gives [A,
            // B, C]. With no recents, All is true, so the default is added.
            if (recentLocations.All(location => !location.Id.Equals(smartLocations.Id)))
            {
                locations.Add(smartLocations);
            }

            // Recents come before the default, so they win when more than two are supported, and
            // fewer than two come back when fewer match.
            var recommendedLocations = locations
                .Where(x => dipSupportedIds.Contains(x.Id))
                .Take(2).ToArray();
            return (response.Success, recommendedLocations);
        }

        /// <summary>
        /// Maps every supported country and its locations to client models with localized names,
        /// giving each location its country's code as the flag.
        /// </summary>
        public async Task<(bool IsSuccessful, Country[] Countries)> GetAllLocationsAsync(string dipSubscriptionId)
        {
            var response = await _clientFactory.GetClient()
                .GetSupportedDipLocationsAsync(
                    new GetSupportedDipLocationsRequest { DipSubscriptionId = dipSubscriptionId });

            var countries = response.Countries;
            return (response.Success, countries.Select(x => new Country()
            {
                Name = _locationLanguageService.GetLocationName(x.Name),
                Flag = x.Code,
                Locations = x.Locations.Select(location => new Location()
                {
                    Flag = x.Code,
                    Name = _locationLanguageService.GetLocationName(location.Name),
                    Id = location.Id.ToString(),
                }).ToArray()
            }).ToArray());
        }

        /// <summary>
        /// location.Id must parse as an unsigned integer, or uint.Parse throws. The two nulls are
        /// the gRPC headers and deadline, and only the cancellation token is passed.
        /// </summary>
        public async Task<SetUpDipLocationReply> SetUpLocation(
            string dipSubscriptionId, Location location, string accessCode, CancellationToken cancellationToken)
        {
            var client = _clientFactory.GetClient();
            return await client.SetUpDipLocationAsync(new SetUpDipLocationRequest
            {
                DipSubscriptionId = dipSubscriptionId,
                LocationId = uint.Parse(location.Id),
                AccessCode = accessCode
            }, null, null, cancellationToken);
        }

        public async Task<IEnumerable<DipLocation>> GetLocationsAsync()
        {
            var response = await _clientFactory.GetClient().GetDipLocationsAsync(new Empty());
            // Select is lazy, so ToDipLocation runs each time the caller enumerates the result.
            return response.Locations.Select(ToDipLocation);
        }

        /// <summary>
        /// Name and LocalizedName get the same localized text, and every mapped location is typed
        /// as a Cluster.
        /// </summary>
        private DipLocation ToDipLocation(global::BrabeZa.AppService.Grpc.DipLocation x)
        {
            return new DipLocation()
            {
                Id = x.Location.Id.ToString(),
                Name = _locationLanguageService.GetLocationName(x.Location.Name),
                LocalizedName = _locationLanguageService.GetLocationName(x.Location.Name),
                Flag = x.Location.IconPath,
                LocationType = LocationType.Cluster,
                Ip = x.Ip,
            };
        }

        /// <summary>
        /// Returns the raw reply so the caller reads the unlock outcome itself.
        /// </summary>
        public async Task<UnlockDipReply> Unlock(string dipSubscriptionId, string accessCode)
        {
            var client = _clientFactory.GetClient();
            var response = await client.UnlockDipAsync(new UnlockDipRequest
            {
                DipSubscriptionId = dipSubscriptionId,
                AccessCode = accessCode
            });

            return response;
        }

        /// <summary>
        /// A null or empty date gives an empty string. Otherwise the date is parsed with the
        /// current culture, and DateTime.Parse throws on unreadable text. The date is then placed
        /// as a short date ("d") into the localized template for the chosen key.
        /// </summary>
        private string GetExpireText(DipSubscriptionStatus subscriptionStatus, DipBillingStatus billingStatus,
            string stringDate)
        {
            if (stringDate.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var expiredKey = this.GetExpiredKey(subscriptionStatus, billingStatus);
            var date = System.DateTime.Parse(stringDate);
            return string.Format(LanguageHelper.ReadKey(expiredKey), date.ToString("d"));
        }

        /// <summary>
        /// A cancelled subscription always reads as expired, whatever its billing state. Otherwise
        /// Unknown billing reads "expires on", Inactive reads "expired on", and any other value
        /// reads as the next renewal.
        /// </summary>
        private string GetExpiredKey(DipSubscriptionStatus subscriptionStatus, DipBillingStatus billingStatus)
        {
            if (subscriptionStatus == DipSubscriptionStatus.Cancelled)
            {
                return "dedicatedip.status.expiredon.text";
            }

            switch (billingStatus)
            {
                case DipBillingStatus.Unknown:
                    return "dedicatedip.status.expireson.text";
                case DipBillingStatus.Inactive:
                    return "dedicatedip.status.expiredon.text";
                default:
                    return "dedicatedip.status.nextrenewal.text";
            }
        }
    }
}
