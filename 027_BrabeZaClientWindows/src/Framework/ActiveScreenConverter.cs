using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Passes the screen (first value) on while the flag (second value) is true, and null otherwise.
    /// </summary>
    public class ActiveScreenConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Length > 1 && values[1] is bool isActive && isActive ? values[0] : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
