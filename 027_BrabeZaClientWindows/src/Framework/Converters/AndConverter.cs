using System;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    /// <summary>
    /// True only when every bound value is the bool true; any other value counts as false.
    /// </summary>
    public class AndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values != null && values.All(v => v is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
