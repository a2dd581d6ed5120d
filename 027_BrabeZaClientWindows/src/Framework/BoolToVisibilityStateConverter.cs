/*
 * Converts a nullable bool to the strings "Visible" or "Collapsed" and back, for bindings that
 * take a visibility state as text. Any other input, including null or a non-bool value, yields
 * DependencyProperty.UnsetValue, so the binding falls back to its default.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class BoolToVisibilityStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var objValue = value as bool?;
            if (objValue != null)
            {
                bool result = objValue.Value;
                if (result) return "Visible";
                else if (!result) return "Collapsed";
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the exact, case-sensitive strings that Convert produces map back, so "visible"
            // or "Hidden" give UnsetValue.
            var objValue = value as string;
            if (objValue != null)
            {
                if (objValue == "Visible") return true;
                else if (objValue == "Collapsed") return false;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
