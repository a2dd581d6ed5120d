using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BrabeZa.Utils
{
    /// <summary>
    /// Maps enum values to the text of their [Description] attribute and back; a value without
    /// the attribute uses its name.
    /// </summary>
    public static class EnumExtenstions
    {
        public static string ToDescription<TEnum>(this TEnum value) where TEnum : struct
        {
            var field = typeof(TEnum).GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// Throws ArgumentException when no member has the given description or name.
        /// </summary>
        public static TEnum FromDescription<TEnum>(this string description) where TEnum : struct
        {
            foreach (var field in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttribute<DescriptionAttribute>();
                if ((attribute != null && attribute.Description == description) || field.Name == description)
                {
                    return (TEnum)field.GetValue(null);
                }
            }

            throw new ArgumentException($"'{description}' is no description of {typeof(TEnum).Name}", nameof(description));
        }
    }
}
