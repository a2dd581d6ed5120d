/*
 * Adds a CornerRadius dependency property to a WPF button so the location buttons' templates can
 * bind rounded corners. It is registered without metadata, so an unset value is the default
 * all-zero radius.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Locations
{
    public class LocationButtonBase : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(LocationButtonBase));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius) GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
