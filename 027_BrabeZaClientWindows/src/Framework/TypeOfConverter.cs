/*
 * One-way converter that returns the runtime Type of the bound value, or null for null; converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class TypeOfConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.GetType();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
