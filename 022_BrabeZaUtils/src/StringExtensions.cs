/*
 * Extension helpers for strings and sequences. They cover null-or-empty checks and fallbacks,
 * formatting, joining and first-letter casing. Number parsing uses the current culture and returns
 * null instead of throwing. The rest are a case-insensitive containment test and a path rewrite
 * for 32-bit processes on 64-bit Windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrabeZa.Utils
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Returns value when str is null or empty, e.g. "".IfNullOrEmpty("n/a") gives "n/a".
        /// Whitespace-only strings are kept.
        /// </summary>
        public static string IfNullOrEmpty(this string str, string value)
        {
            return string.IsNullOrEmpty(str) ? value : str;
        }

        public static string FormatString(this string str, params object[] args)
        {
            return string.Format(str, args);
        }

        /// <summary>
        /// string.Join calls ToString on each element, and null elements become empty strings.
        /// </summary>
        public static string JoinStrings<T>(this IEnumerable<T> strings, string separator)
        {
            return string.Join(separator, strings);
        }

        public static string JoinStrings<T>(this IEnumerable<T> strings, char separator)
        {
            return string.Join(new string(separator, 1), strings);
        }

        /// <summary>
        /// Wraps each element in single quotes before joining, e.g. [1, 2] with ", " gives '1',
        /// '2'. A null reference element throws because ToString is called on it.
        /// </summary>
        public static string JoinStringsWithSingleQuotes<T>(this IEnumerable<T> strings, string separator)
        {
            return strings.Select(str => "'" + str.ToString() + "'").JoinStrings(separator);
        }

        /// <summary>
        /// Only the first character changes case, using the current culture, e.g. "Name" becomes
        /// "name". Null and empty strings are returned unchanged.
        /// </summary>
        public static string LowerFirstLetter(this string str)
        {
            return str.IsNullOrEmpty() ? str : str.Substring(0, 1).ToLower() + str.Substring(1);
        }

        public static string UpperFirstLetter(this string str)
        {
            return str.IsNullOrEmpty() ? str : str.Substring(0, 1).ToUpper() + str.Substring(1);
        }

        /// <summary>
        /// Returns null for null, empty, non-numeric or out-of-range input, e.g. "42" gives 42 and
        /// "99999999999" gives null. The Int64, float, double and decimal versions below follow the
        /// same pattern with their own ranges.
        /// </summary>
        public static int? ParseInt32(this string str)
        {
            if (str == null)
            {
                return null;
            }

            int val;
            if (!int.TryParse(str, out val))
            {
                return null;
            }

            return val;
        }

        public static long? ParseInt64(this string str)
        {
            if (str == null)
            {
                return null;
            }

            long val;
            if (!long.TryParse(str, out val))
            {
                return null;
            }

            return val;
        }

        /// <summary>
        /// Float and double parsing follow the current culture's number format, so the accepted
        /// decimal separator depends on the machine's settings.
        /// </summary>
        public static float? ParseFloat(this string str)
        {
            if (str == null)
            {
                return null;
            }

            float val;
            if (!float.TryParse(str, out val))
            {
                return null;
            }

            return val;
        }

        public static double? ParseDouble(this string str)
        {
            if (str == null)
            {
                return null;
            }

            double val;
            if (!double.TryParse(str, out val))
            {
                return null;
            }

            return val;
        }

        public static decimal? ParseDecimal(this string str)
        {
            if (str == null)
            {
                return null;
            }

            decimal val;
            if (!decimal.TryParse(str, out val))
            {
                return null;
            }

            return val;
        }

        /// <summary>
        /// Compares with invariant-culture rules and ignores case, e.g.
        /// "Hello".ContainsIgnoreCase("LL") is true. An empty value always matches.
        /// </summary>
        public static bool ContainsIgnoreCase(this String str, String value)
        {
            return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(str, value, System.Globalization.CompareOptions.IgnoreCase) >= 0;
        }


        /// <summary>
        /// On 64-bit Windows, a 32-bit process is redirected from system32 to the 32-bit system
        /// folder, and the sysnative alias reaches the real 64-bit folder. For example,
        /// C:\Windows\system32\cmd.exe becomes C:\Windows\sysnative\cmd.exe. Other paths, and other
        /// bitness combinations, come back unchanged.
        /// </summary>
        public static string GetSystem32FolderAlias(this string path)
        {
            var windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            // The trailing backslash means only paths inside system32 match, not a sibling folder
            // such as system32x.
            var system32Folder = Path.Combine(windowsFolder, "system32") + "\\";
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess && path.StartsWith(system32Folder, StringComparison.OrdinalIgnoreCase))
            {
                path = Path.Combine(windowsFolder, "sysnative", path.Substring(system32Folder.Length));
            }

            return path;
        }
    }
}
