/*
 * Holds, as read-only properties, the OEM detection result built by OemService. The two-argument
 * constructor is the non-OEM path: AffiliateId stays null, IsOriginalVersion false and
 * OemManufacturer its enum default.
 */
using BrabeZa.Common.Persistence;

namespace BrabeZa.Common.Oem
{
    public class OemSettings
    {
        private readonly IUserRegistryStorage _sideStorage;

        public OemSettings(bool isOem, IUserRegistryStorage sideStorage, OemManufacturer manufacturer, bool isOriginalVersion, string affiliateId)
        {
            _sideStorage = sideStorage;
            OemManufacturer = manufacturer;
            IsOriginalVersion = isOriginalVersion;
            AffiliateId = affiliateId;
            IsOem = isOem;
        }

        public OemSettings(bool isOem, IUserRegistryStorage sideStorage)
        {
            _sideStorage = sideStorage;
            IsOem = isOem;
        }

        public string AffiliateId { get; }

        public bool IsOriginalVersion { get; }

        public bool IsOem { get; }

        public OemManufacturer OemManufacturer { get; }
    }
}
