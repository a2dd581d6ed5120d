/*
 * One-way WPF converter that turns a TaskbarIconOverlayStatus into the Color used for the taskbar
 * overlay. Error, Connected and Connecting1 each get a fixed opaque color, and every other status,
 * Empty included, gets Transparent.
 */
using BrabeZa.Client.Windows.Platform;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BrabeZa.Client.Windows.Framework
{
    public class TaskbarItemOverlayConverter1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on a null value before the switch is reached.
            switch ((TaskbarIconOverlayStatus) value)
            {
                case TaskbarIconOverlayStatus.Error:
                    return Color.FromRgb(204, 9, 20);
                case TaskbarIconOverlayStatus.Connected:
                    return Color.FromRgb(109, 185, 98);
                case TaskbarIconOverlayStatus.Connecting1:
                    return Color.FromRgb(245, 166, 36);
                default:
                    return Colors.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
