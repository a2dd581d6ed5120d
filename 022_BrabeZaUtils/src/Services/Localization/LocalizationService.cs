/*
 * Thin wrapper over CultureInfo and the current thread's culture, so culture reads and changes go
 * through one injectable service.
 */
using System.Globalization;
using System.Threading;

namespace BrabeZa.Utils.Services.Localization
{
    public class LocalizationService : ILocalizationService
    {
        public CultureInfo CurrentCulture => CultureInfo.CurrentCulture;
        public CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;

        public CultureInfo GetCultureInfo(string name)
        {
            return CultureInfo.GetCultureInfo(name);
        }

        public void SetCurrentCulture(CultureInfo culture)
        {
            // Only the calling thread's formatting culture changes; CurrentUICulture and other
            // threads keep theirs.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        public void ClearCacheData()
        {
            CultureInfo.InvariantCulture.ClearCachedData();
        }
    }
}
