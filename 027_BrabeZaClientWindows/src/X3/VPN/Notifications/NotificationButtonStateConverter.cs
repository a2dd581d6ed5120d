/*
 * Turns a bool into the button state name "Warning" or "Info", and can be used inline in XAML as a
 * markup extension.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class NotificationButtonStateConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a bool, including null, yields UnsetValue so the binding falls
            // back to its default.
            var canReportValue = value as bool?;
            if (canReportValue == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return canReportValue.Value ? "Warning" : "Info";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
