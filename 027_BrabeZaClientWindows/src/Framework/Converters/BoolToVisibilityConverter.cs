using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    /// <summary>
    /// Maps true, false and null to configurable visibilities. True defaults to Visible, the enum's
    /// zero value.
    /// </summary>
    public class BoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Gets or sets the value to return if the input value is True.
        /// </summary>
        public Visibility True { get; set; }

        /// <summary>
        /// Gets or sets the value to return if the input value is False.
        /// </summary>
        public Visibility False { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// Gets or sets the value to return if the input value is Null.
        /// </summary>
        public Visibility Null { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case bool b:
                    return b ? True : False;
                case null:
                    return Null;
                // Any non-bool input yields UnsetValue, so the target falls back to its default or
                // FallbackValue.
                default:
                    return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding throws when writing back.
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
