/*
 * Declares an attached dependency property named Target, typed DependencyObject and defaulting to
 * null, with the static SetTarget and GetTarget accessors WPF needs to attach it to any element in
 * XAML.
 */
using System.Windows;

namespace BrabeZa.Client.Windows
{
    public class ToastElement : FrameworkElement
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.RegisterAttached("Target",
                typeof(DependencyObject),
                typeof(ToastElement),
                new FrameworkPropertyMetadata(null));

        public static void SetTarget(DependencyObject dp, DependencyObject value)
        {
            dp.SetValue(TargetProperty, value);
        }

        public static DependencyObject GetTarget(DependencyObject dp)
        {
            return (DependencyObject)dp.GetValue(TargetProperty);
        }
    }
}
