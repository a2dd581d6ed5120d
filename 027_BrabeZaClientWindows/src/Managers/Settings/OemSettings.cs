/*
 * Holds the OEM status that decides free-trial eligibility. One constructor marks a non-OEM
 * install, and the others record manufacturer, original-version flag and affiliate id.
 * Cancellation and a registered trial email are read from the side storage on every access.
 */
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Managers.Settings {
    public class OemSettings {
        private readonly ITypedStorage _sideStorage;

        /// <summary>
        /// Non-OEM path: Manufacturer keeps its default value, IsOriginalVersion stays false and
        /// AffiliateId stays null, so CanActivateFreeTrial is always false.
        /// </summary>
        public OemSettings(ITypedStorage sideStorage) {
            _sideStorage = sideStorage;
            IsOem = false;
        }

        public OemSettings(ITypedStorage sideStorage, OemManufacturer manufacturer, bool isOriginalVersion) : this(sideStorage, manufacturer, isOriginalVersion,
                                                                                                                    null) {}

        public OemSettings(ITypedStorage sideStorage, OemManufacturer manufacturer, bool isOriginalVersion, string affiliateId) {
            _sideStorage = sideStorage;
            Manufacturer = manufacturer;
            IsOriginalVersion = isOriginalVersion;
            IsOem = true;
            AffiliateId = affiliateId;
        }

        public OemManufacturer Manufacturer { get; }

        public bool IsOriginalVersion { get; }

        /// <summary>Id of affiliate/program.</summary>
        public string AffiliateId { get; }

        /// <summary>
        /// Counts as canceled once any non-null string is stored under OemTime; a null storage
        /// reads as not canceled.
        /// </summary>
        public bool IsCanceled => _sideStorage?.Load<string>("OemTime") != null;

        public string FreeTrialEmail => _sideStorage?.Load<string>("FreeTrialRegisteredEmailAddress");

        public bool IsOem { get; }

        /// <summary>
        /// Example: an OEM original version with nothing under OemTime and no stored trial email
        /// can activate; storing either value turns this false.
        /// </summary>
        public bool CanActivateFreeTrial => IsOem && IsOriginalVersion && !IsCanceled && string.IsNullOrEmpty(FreeTrialEmail);

        public int FreeTrialPeriod {
            get {
                if (!IsOem) {
                    return 0;
                }

                return 30;
            }
        }

        public bool IsNewTrialFlow => Manufacturer.IsOneOf(OemManufacturer.Dynabook);
    }
}
