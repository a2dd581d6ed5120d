/*
 * Attached StartupLocation property that copies its value onto a Window's WindowStartupLocation
 * when it changes. As a dependency property it can be set from a style, which the plain CLR
 * property WindowStartupLocation cannot.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public static class WindowEx
    {
        public static readonly DependencyProperty StartupLocationProperty = DependencyProperty
            .RegisterAttached(
                "StartupLocation",
                typeof(WindowStartupLocation),
                typeof(WindowEx),
                new PropertyMetadata(WindowStartupLocation.Manual, OnWindowStartupLocationChanged));


        public static void SetStartupLocation(DependencyObject element, WindowStartupLocation value)
        {
            element.SetValue(StartupLocationProperty, value);
        }


        public static WindowStartupLocation GetStartupLocation(DependencyObject element)
        {
            return (WindowStartupLocation)element.GetValue(StartupLocationProperty);
        }

        private static void OnWindowStartupLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Non-window elements only store the value. The callback runs only on a change, so
            // setting Manual, the default, does nothing, and a window's own default is also
            // Manual.
            if (d is Window window)
            {
                window.WindowStartupLocation = (WindowStartupLocation)e.NewValue;
            }
        }
    }
}
