using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    /// <summary>
    /// Formats the first value (the format string) with the remaining values as its arguments.
    /// </summary>
    public class StringFormatConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var format = values.FirstOrDefault() as string;
            if (string.IsNullOrEmpty(format))
                return string.Empty;
            return string.Format(culture, format, values.Skip(1).ToArray());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
