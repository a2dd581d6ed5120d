/*
 * Serves DIP data from TokenLibrarySettings instead of a live service. It implements both the
 * app's DIP interface and the SDK's, so one instance can stand in for either. Locations come from
 * DipSupportedLocations and DIP status from the matching subscription entry, while protocol
 * configurations are always empty.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using uniffi.dalnelor_dip;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    [ExcludeFromCodeCoverage]
    internal class MockDipApi : BrabeZa.AppService.Implementation.Services.Dip.IDipApi, uniffi.dalnelor_dip.IDipApi
    {
        private readonly IOptions<TokenLibrarySettings> _options;

        public MockDipApi(IOptions<TokenLibrarySettings> options)
        {
            _options = options;
        }

        public void AssignNewDip(string subscriptionId, string locationId)
        {
            throw new System.NotImplementedException();
        }

        public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Projects each configured location, in order, into a response item. The subscription id
        /// plays no part, so every subscription sees the same list.
        /// </summary>
        public DtsDipLocationsResponse GetAvailableDipLocations(string subscriptionId)
        {
            return new DtsDipLocationsResponse(GetSettings().DipSupportedLocations.Select(x => new DtsDipLocationsItem(
                x.Id, x.Country, x.Continent, x.Region, x.Name, x.AvailableIps, x.TotalIps)).ToList());
        }

        public string GetBackupPassword(string subscriptionId)
        {
            throw new System.NotImplementedException();
        }

        public DipHealthStatus GetDipHealth(string subscriptionId, string ip)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Finds the subscription by id. An unknown id, or an entry without DipStatus, gives a
        /// status of zero licenses, an empty backup password and no pending assignment.
        /// </summary>
        public DipStatus GetDipStatus(string subscriptionId)
        {
            var subscription = GetSubscription(subscriptionId);
            TokenLibrarySettings.DipStatusMock dipSettings = subscription?.DipStatus;
            return new DipStatus(
                dipSettings?.TotalLicenses ?? 0,
                dipSettings?.LicensesAssigned ?? 0,
                dipSettings?.UnlockedLicenses ?? 0,
                dipSettings?.BackupPassword ?? string.Empty,
                dipSettings?.PendingDipAssignment ?? false);
        }

        /// <summary>
        /// Always returns an empty configuration list, whatever subscription or IP is passed.
        /// </summary>
        public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip)
        {
            return new DtsGetProtocolConfigurationsResponse(new List<DipLightwayConfiguration>());
        }

        public List<string> RenewDips(string subscriptionId)
        {
            throw new System.NotImplementedException();
        }

        public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Reads the options value on every call rather than caching it in a field.
        /// </summary>
        private TokenLibrarySettings GetSettings()
        {
            return _options.Value;
        }

        /// <summary>
        /// Returns the first subscription whose Id is exactly equal, using ordinal string
        /// comparison, or null when none matches.
        /// </summary>
        private TokenLibrarySettings.SubscriptionMock GetSubscription(string id)
        {
            return GetSettings().Subscriptions.FirstOrDefault(x => x.Id == id);
        }
    }
}
