/*
 * Converts three bound doubles, a value and a lower and upper bound, into an arc angle in degrees
 * by scaling the value's position between the bounds to 360.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class CircularProgressBarAngleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If there are fewer than three values, or any of the first three is not a double or
            // is NaN, the target is left unchanged.
            if (values.Length < 3 || values.Take(3).Any(x => !(x is double) || double.IsNaN((double)x)))
            {
                return Binding.DoNothing;
            }
            var firstNumber = (double)values[0];
            var firstLimit = (double)values[1];
            var secondLimit = (double)values[2];
            // An upper bound at or below the lower bound forces the ratio to 1, which avoids
            // dividing by zero; value 25 between 0 and 100 gives 0.25, so 90 degrees.
            var overLimit = secondLimit <= firstLimit ? 1 : (firstNumber - firstLimit) / (secondLimit - firstLimit);
            return 360d * overLimit;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
