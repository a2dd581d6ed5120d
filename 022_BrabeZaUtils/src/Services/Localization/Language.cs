/*
 * Immutable description of one language. The first five constructor arguments must be non-null,
 * while UrlLocale and CodeAliases may be null, so those two need a check before use.
 */
using System;

namespace BrabeZa.Utils.Services.Localization
{
    public class Language
    {
        public string Code { get; }
        public string Name { get; }
        public string LocalName { get; }
        public string LocalizedNameKey { get; }
        public string CultureName { get; }
        public string UrlLocale { get; }
        public bool UseLocalizedSupportUrls { get; }
        /// <summary>
        /// Alternative codes, such as "ja" for the Japanese entry whose code is "jp". This is null,
        /// not empty, when none are given.
        /// </summary>
        public string[] CodeAliases { get; }

        public Language(string code, string name, string localName, string localizedNameKey, string cultureName, string urlLocale, bool useLocalizedSupportUrls = false, string[] codeAliases = null)
        {
            Code = code ?? throw new ArgumentNullException(nameof(code));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            LocalName = localName ?? throw new ArgumentNullException(nameof(localName));
            LocalizedNameKey = localizedNameKey ?? throw new ArgumentNullException(nameof(localizedNameKey));
            CultureName = cultureName ?? throw new ArgumentNullException(nameof(cultureName));
            UrlLocale = urlLocale;
            UseLocalizedSupportUrls = useLocalizedSupportUrls;
            CodeAliases = codeAliases;
        }

        /// <summary>
        /// Returns the English Name, for example "German" rather than the LocalName "Deutsch".
        /// </summary>
        public override string ToString() => Name;
    }
}
