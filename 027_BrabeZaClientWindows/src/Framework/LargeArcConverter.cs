/*
 * From a start and an end angle in degrees, computes a boolean that is true when the sweep from
 * start to end in the positive direction exceeds half a turn.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class LargeArcConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2
                || values.Take(2).Any(x => !(x is double) || double.IsNaN((double)x)))
            {
                return Binding.DoNothing;
            }

            var startValue = (double)values[0];

            var angleDiff = ((double)values[1] - startValue) % 360;

            // % keeps the sign of the difference, and a negative one flips the test: 0→270 gives
            // true, 0→-90 gives true, 0→-270 and 0→90 give false, and a difference of exactly -180
            // also gives true.
            return (Math.Abs(angleDiff) > 180) ^ (angleDiff < 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
