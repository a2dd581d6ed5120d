using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    /// <summary>
    /// Applies converters in the order given, and back in the reverse order, each output feeding the
    /// next; with none, the value passes through unchanged.
    /// </summary>
    public class ChainConverter : IValueConverter
    {
        private readonly IEnumerable<IValueConverter> _converters;

        public ChainConverter(params IValueConverter[] converters)
        {
            _converters = converters ?? throw new ArgumentNullException(nameof(converters));
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _converters.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        /// <summary>
        /// ConvertBack runs last to first, undoing Convert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _converters.Reverse().Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }
}
