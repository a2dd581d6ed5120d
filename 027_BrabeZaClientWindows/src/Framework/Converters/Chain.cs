/*
 * A converter that runs its two converters in sequence, each receiving the previous one's output,
 * with the same target type, parameter and culture passed to every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using BrabeZa.Client.Windows.Framework.MarkupExtensions;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    /// <summary>
    /// Used to chain value converters.
    /// </summary>
    public class Chain : MarkupExtension, IValueConverter
    {
        private readonly IEnumerable<IValueConverter> _converters;

        public Chain(IValueConverter converter1, IValueConverter converter2)
        {
            _converters = new[] { converter1, converter2 };
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null entries are skipped, and with both null the input comes back unchanged. E.g. a
            // NotConverter followed by a BoolToVisibilityConverter turns false into true, then
            // into that converter's True Visibility.
            return _converters.Where(x => x != null).Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack walks the converters in the same order as Convert.
            return _converters.Where(x => x != null).Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
