using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    /// <summary>
    /// Gives Null for a null value and its opposite for any other value.
    /// </summary>
    public class NullToBoolConverter : IValueConverter
    {
        public bool Null { get; set; } = true;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? Null : !Null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
