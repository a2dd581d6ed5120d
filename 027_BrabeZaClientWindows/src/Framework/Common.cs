using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Attached IsValid flag, false by default, for styles and bindings to read.
    /// </summary>
    public static class Common
    {
        public static bool GetIsValid(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsValidProperty);
        }

        public static void SetIsValid(DependencyObject obj, bool value)
        {
            obj.SetValue(IsValidProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsValid.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.RegisterAttached("IsValid", typeof(bool), typeof(Common), new PropertyMetadata(false));
    }
}
