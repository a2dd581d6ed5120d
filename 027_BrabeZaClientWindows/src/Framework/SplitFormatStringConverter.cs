using System;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Splits a format string at its placeholders ({0}, {1}...) and returns the piece whose index
    /// is the converter parameter, so markup can put other elements between the pieces. An index
    /// past the end gives an empty string.
    /// </summary>
    public class SplitFormatStringConverter : IValueConverter
    {
        private static readonly Regex Placeholder = new Regex(@"\{\d+\}");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parts = Placeholder.Split(value as string ?? string.Empty);
            var index = System.Convert.ToInt32(parameter);
            return index >= 0 && index < parts.Length ? parts[index] : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
