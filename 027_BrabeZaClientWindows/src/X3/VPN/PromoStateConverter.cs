/*
 * WPF converter that maps a boolean promo flag to the state name "Promo" or "Default". Because it
 * is also a MarkupExtension and ProvideValue returns the instance itself, XAML can use it inline
 * without declaring a resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public class PromoStateConverter: MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isPromoActive)
            {
                if (!isPromoActive) return "Default";
                return "Promo";
            }
            
            // Any non-bool input, null included, yields UnsetValue so the binding falls back to
            // its fallback or default value.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
