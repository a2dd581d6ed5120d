/*
 * Declares an attached bool, IsActive, that any element can carry.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public static class Notifications
    {
        /// <summary>
        /// Inherits makes the value flow down the element tree: setting it true on a container
        /// makes descendants read true unless they set their own value.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.RegisterAttached("IsActive",
                typeof(bool),
                typeof(Notifications),
                new FrameworkPropertyMetadata(
                false,
                FrameworkPropertyMetadataOptions.Inherits));
        public static bool GetIsActive(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsActiveProperty);
        }
        public static void SetIsActive(DependencyObject obj, bool value)
        {
            obj.SetValue(IsActiveProperty, value);
        }
    }
}
