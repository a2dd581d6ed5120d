/*
 * Chains WPF value converters so that each one's output becomes the next one's input, starting
 * from the incoming value. The same targetType, parameter and culture are passed to every step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class ChainConverter : IValueConverter
    {
        private readonly IEnumerable<IValueConverter> _converters;

        public ChainConverter(params IValueConverter[] converters)
        {
            if (converters is null)
                throw new ArgumentNullException(nameof(converters));

            _converters = converters;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Aggregate folds from first to last: with converters A then B, the result is
            // B.Convert(A.Convert(value)). With no converters, value is returned unchanged.
            return _converters
                .Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack walks the array in the same first-to-last order as Convert.
            return _converters
                .Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }
}
