/*
 * Implements the DIP API so every call finishes without side effects or errors. Void operations
 * return at once, lookups give null or an empty string, list operations give new empty lists, and
 * health is always reported as Unknown.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Collections.Generic;
using uniffi.dalnelor_dip;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class NoOpDipApi : IDipApi
    {
        public void AssignNewDip(string subscriptionId, string locationId)
        {
        }

        public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword)
        {
        }

        public DtsDipLocationsResponse? GetAvailableDipLocations(string subscriptionId)
        {
            return null;
        }

        public string GetBackupPassword(string subscriptionId)
        {
            return string.Empty;
        }

        /// <summary>
        /// Both subscriptionId and ip are ignored; the result is Unknown for any input.
        /// </summary>
        public DipHealthStatus GetDipHealth(string subscriptionId, string ip)
        {
            return DipHealthStatus.Unknown;
        }

        public DipStatus? GetDipStatus(string subscriptionId)
        {
            return null;
        }

        public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip)
        {
            return null;
        }

        /// <summary>
        /// A new list is created on each call, so a caller that changes it does not affect later
        /// results.
        /// </summary>
        public List<string> RenewDips(string subscriptionId)
        {
            return new List<string>();
        }

        public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword)
        {
            return new List<string>();
        }
    }
}
