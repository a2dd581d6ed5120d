/*
 * WPF value converters between bool and Visibility, with markup extensions that let XAML create
 * them inline. BoolToVisibleConverter maps true to Visible and BoolToCollapsedConverter maps true
 * to Collapsed. Both treat any non-bool input, null included, as false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives Visible. False, null or a non-bool such as the string "true"
            // all give Collapsed, never Hidden.
            return (value is bool && (bool) value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both map back to false, and a value that is not a Visibility
            // also gives false.
            return value is Visibility && ((Visibility) value) == Visibility.Visible;
        }
    }

    public class BoolToCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool) value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse of the converter above: Hidden and Collapsed both give true, while
            // Visible or a value that is not a Visibility gives false.
            return value is Visibility && ((Visibility) value) != Visibility.Visible;
        }
    }

    [MarkupExtensionReturnType(typeof(BoolToVisibleConverter))]
    public class BoolToVisibleExtension : MarkupExtension
    {
        /// <summary>
        /// Returns a fresh converter each time it is used in XAML, so no converter resource has to
        /// be declared.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new BoolToVisibleConverter();
        }
    }

    [MarkupExtensionReturnType(typeof(BoolToCollapsedConverter))]
    public class BoolToCollapsedExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new BoolToCollapsedConverter();
        }
    }
}
