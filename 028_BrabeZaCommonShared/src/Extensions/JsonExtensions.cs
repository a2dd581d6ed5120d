/*
 * Shortcuts for Newtonsoft.Json with its default settings, plus Base64 of a string's text.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace BrabeZa.Common.Shared.Extensions {
    public static class JsonExtensions {
        public static string ToJson(this object value) {
            return JsonConvert.SerializeObject(value);
        }

        public static T FromJson<T>(this string json) {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class StringExtensions {
        /// <summary>
        /// Base64 of the string's UTF-8 bytes.
        /// </summary>
        public static string ToBase64(this string value) {
            // Null is read as empty and gives an empty string; "hi" becomes the bytes 0x68 0x69
            // and then "aGk=".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }
    }
}
