/*
 * Formats a date with the longest pattern from one culture that appears inside that culture's long
 * date pattern and contains no weekday. Month and other names come from a second culture.
 */
using System;
using System.Globalization;

namespace BrabeZa.Client.Windows.Framework
{
    public static class DateExtensions
    {
        public static string ToLongDateWithoutWeekdayWithGivenCultureFormat(this DateTime date, string cultureInfoNameForFormat, string cultureInfoNameForTranslation)
        {
            var cultureInfoForFormat = new CultureInfo(cultureInfoNameForFormat);
            var dateTimeFormatsInfo = cultureInfoForFormat.DateTimeFormat;
            var allDateTimeFormats = dateTimeFormatsInfo.GetAllDateTimePatterns();
            var longDatePattern = dateTimeFormatsInfo.LongDatePattern;
            var allLongDatePatterns = string.Empty;
            // Example: if the long date pattern is "dddd, MMMM d, yyyy" and the list holds "MMMM
            // d, yyyy", that entry is contained in it, has no "ddd", and is kept if no longer one
            // qualifies.
            foreach (var format in allDateTimeFormats)
            {
                if (longDatePattern.Contains(format) && !format.Contains("ddd") && !format.Contains("dddd"))
                {
                    if (format.Length > allLongDatePatterns.Length)
                        allLongDatePatterns = format;
                }
            }

            if (string.IsNullOrEmpty(allLongDatePatterns))
                return longDatePattern;

            // Only the pattern comes from the format culture; the names written into the result
            // come from the translation culture.
            var translatedDate = date.ToString(allLongDatePatterns, new CultureInfo(cultureInfoNameForTranslation));
            return translatedDate;
        }
    }
}
