/*
 * Small helpers for enums: a test of whether a value is among several, and the display text of a
 * value.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BrabeZa.Common.Shared.Extensions {
    public static class EnumExtensions {
        public static bool IsOneOf<T>(this T value, params T[] values) {
            return values.Contains(value);
        }

        /// <summary>
        /// The value's [Description] text, else its name.
        /// </summary>
        public static string ToDescription(this Enum value) {
            // A value with no field of its own name, such as a combination of flags or an
            // undefined number, finds no field, so its ToString text is returned.
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }
    }
}
