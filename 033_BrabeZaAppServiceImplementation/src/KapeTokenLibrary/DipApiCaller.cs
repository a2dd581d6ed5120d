/*
 * Exposes the Norvalin SDK's DIP operations through two interfaces at once: the app service's own
 * DIP interface and the generated uniffi one. Every call is forwarded unchanged to whatever
 * GetDipApi returns on the injected SDK. Only the SDK reference is kept, so each call is resolved
 * fresh, and arguments, results and exceptions pass straight through.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Collections.Generic;
using BrabeZa.AppService.Implementation.Services.Dip;
using uniffi.dalnelor_dip;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    /// <summary>
    /// One set of public methods satisfies both interfaces, so a single instance can be handed to
    /// callers of either one.
    /// </summary>
    public sealed class DipApiCaller : BrabeZa.AppService.Implementation.Services.Dip.IDipApi, uniffi.dalnelor_dip.IDipApi
    {
        private readonly INorvalinSdk _kapeSdk;

        public DipApiCaller(INorvalinSdk kapeSdk)
        {
            _kapeSdk = kapeSdk;
        }

        public void AssignNewDip(string subscriptionId, string locationId)
        {
            // GetDipApi is asked again on every call. A feature flag change, a switch to mocks or
            // a ResetSdk therefore takes effect on the next call without rebuilding this class.
            _kapeSdk.GetDipApi().AssignNewDip(subscriptionId, locationId);
        }

        public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword)
        {
            _kapeSdk.GetDipApi().ChangeBackupPassword(subscriptionId, oldBackupEncryptionPassword, newBackupEncryptionPassword);
        }

        public DtsDipLocationsResponse GetAvailableDipLocations(string subscriptionId)
        {
            return _kapeSdk.GetDipApi().GetAvailableDipLocations(subscriptionId);
        }

        public string GetBackupPassword(string subscriptionId)
        {
            return _kapeSdk.GetDipApi().GetBackupPassword(subscriptionId);
        }

        public DipHealthStatus GetDipHealth(string subscriptionId, string ip)
        {
            return _kapeSdk.GetDipApi().GetDipHealth(subscriptionId, ip);
        }

        public DipStatus GetDipStatus(string subscriptionId)
        {
            return _kapeSdk.GetDipApi().GetDipStatus(subscriptionId);
        }

        public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip)
        {
            return _kapeSdk.GetDipApi().GetProtocolConfigurations(subscriptionId, ip);
        }

        public List<string> RenewDips(string subscriptionId)
        {
            return _kapeSdk.GetDipApi().RenewDips(subscriptionId);
        }

        public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword)
        {
            return _kapeSdk.GetDipApi().RestoreDips(subscriptionId, backupEncryptionPassword);
        }
    }
}
