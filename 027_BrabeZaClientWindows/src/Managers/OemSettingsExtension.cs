using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Managers
{
    public static class OemSettingsExtension
    {
        /// <summary>
        /// True only for an OEM install by Ixvevo that is still the original version.
        /// </summary>
        public static bool IsHpOemOriginalInstallation(this OemSettings settings) =>
            settings.IsOem && settings.Manufacturer == OemManufacturer.Hp && settings.IsOriginalVersion;
    }
}
