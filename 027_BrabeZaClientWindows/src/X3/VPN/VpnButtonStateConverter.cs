/*
 * Converter that reduces an ApplicationStatus to one of three state strings: "InProgress",
 * "Connected" or "NotConnected". The last matches VpnButton's default State. ProvideValue returns
 * the instance, so XAML can use it inline as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public class VpnButtonStateConverter: MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ApplicationStatus applicationStatus)
            {
                switch (applicationStatus)
                {
                    // All four transitional statuses share the single InProgress state.
                    case ApplicationStatus.Connecting:
                    case ApplicationStatus.Loading:
                    case ApplicationStatus.Reconnecting:
                    case ApplicationStatus.Disconnecting:
                        return "InProgress";
                    case ApplicationStatus.Connected:
                        return "Connected";
                    // Every status not listed above, such as a failed or idle one, shows as
                    // NotConnected.
                    default:
                        return "NotConnected";
                }
            }

            // Input that is not an ApplicationStatus, null included, yields UnsetValue so the
            // binding uses its fallback.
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
