/*
 * Declares reading current and UI cultures, finding cultures by name, setting the current one, and
 * clearing cached data.
 */
using System.Globalization;

namespace BrabeZa.Utils.Services.Localization
{
    public interface ILocalizationService
    {
        CultureInfo CurrentCulture { get; }
        CultureInfo CurrentUICulture { get; }
        CultureInfo GetCultureInfo(string name);
        void SetCurrentCulture(CultureInfo culture);
        void ClearCacheData();
    }
}
