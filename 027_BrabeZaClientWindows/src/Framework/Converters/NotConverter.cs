/*
 * Inverts a bool in both directions; null or any non-bool yields DependencyProperty.UnsetValue,
 * which the binding treats as no value, so its fallback applies.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && !(bool)value ? true : value is bool && (bool)value ? false : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && !(bool)value ? true : value is bool && (bool)value ? false : DependencyProperty.UnsetValue;
        }
    }
}
