/*
 * Fixed catalogue of 17 languages, listed together in All. Each entry has a code, English and
 * native names, a localization key, a .NET culture name and a URL locale.
 */
using System.Collections.Generic;

namespace BrabeZa.Utils.Services.Localization
{
    public static class Langs
    {
        /// <summary>
        /// Codes do not always match culture names: Danish has code "dk" but culture "da-DK", and
        /// Norwegian below has "no" with "nb-NO".
        /// </summary>
        public static readonly Language Danish = new Language("dk", "Danish", "Dansk", "options.language_danish.text", "da-DK", "dk");
        /// <summary>
        /// The trailing true sets UseLocalizedSupportUrls. Only German, Spanish, French, Italian,
        /// Dutch and Portuguese set it.
        /// </summary>
        public static readonly Language German = new Language("de", "German", "Deutsch", "options.language_german.text", "de-DE", "de", true);
        /// <summary>
        /// English is the only entry with a null UrlLocale.
        /// </summary>
        public static readonly Language English = new Language("en", "English", "English", "options.language_english.text", "en-GB", null);
        public static readonly Language Spanish = new Language("es", "Spanish", "Español", "options.language_spanish.text", "es-ES", "es", true);
        public static readonly Language French = new Language("fr", "French", "Français", "options.language_french.text", "fr-FR", "fr", true);
        public static readonly Language Italian = new Language("it", "Italian", "Italiano", "options.language_italian.text", "it-IT", "it", true);
        public static readonly Language Dutch = new Language("nl", "Dutch", "Nederlands", "options.language_dutch.text", "nl-NL", "nl", true);
        public static readonly Language Norwegian = new Language("no", "Norwegian", "Norsk", "options.language_norwegian.text", "nb-NO", "no");
        public static readonly Language Polish = new Language("pl", "Polish", "Polski", "options.language_polish.text", "pl-PL", "pl");
        public static readonly Language Portuguese = new Language("pt", "Portuguese", "Português", "options.language_portuguese.text", "pt-PT", "pt", true);
        public static readonly Language Russian = new Language("ru", "Russian", "Русский", "options.language_russian.text", "ru-RU", "ru");
        public static readonly Language Finnish = new Language("fi", "Finnish", "Suomi", "options.language_finnish.text", "fi-FI", "fi");
        /// <summary>
        /// Swedish has URL locale "se", which differs from its code "sv".
        /// </summary>
        public static readonly Language Swedish = new Language("sv", "Swedish", "Svenska", "options.language_swedish.text", "sv-SE", "se");
        public static readonly Language Turkish = new Language("tr", "Turkish", "Türkçe", "options.language_turkish.text", "tr-TR", "tr");
        /// <summary>
        /// Japanese and Korean use the codes "jp" and "kr" and list "ja" and "ko" as aliases.
        /// </summary>
        public static readonly Language Japanese = new Language("jp", "Japanese", "日本語", "options.language_japanese.text", "ja-JP", "jp", false, new[] { "ja" });
        public static readonly Language Korean = new Language("kr", "Korean", "한국어", "options.language_korean.text", "ko-KR", "kr", false, new[] { "ko" });
        public static readonly Language Thai = new Language("th", "Thai", "ไทย", "options.language_thai.text", "th-TH", "th");
        /// <summary>
        /// This must stay after the fields it lists, because static initializers run in text order
        /// and moving it up would fill it with nulls. Its order is the order callers get when they
        /// enumerate it.
        /// </summary>
        public static readonly IEnumerable<Language> All = new[] { Danish, German, English, Spanish, French, Italian, Dutch, Norwegian, Polish, Portuguese, Russian, Finnish, Swedish, Turkish, Japanese, Korean, Thai };
    }
}
