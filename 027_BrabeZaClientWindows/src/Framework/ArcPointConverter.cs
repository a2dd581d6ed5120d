/*
 * Turns an angle in degrees, a diameter and a stroke thickness into the point on a circle where
 * that angle lands, for use in a multi-binding.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class ArcPointConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values, or a non-double or NaN among the first three, yields
            // Binding.DoNothing so the target keeps its current value.
            if (values.Length < 3
                || values.Take(3).Any(x => !(x is double) || double.IsNaN((double)x)))
            {
                return Binding.DoNothing;
            }

            var angle = (double)values[0];
            var diameter = (double)values[1];
            var radius = diameter / 2;
            var thickness = (double)values[2];

            // Convert to radians
            var rangle = angle * (Math.PI / 180);
            // Setup calculation values
            var midPoint = new Point(radius, radius);
            // Radius to the middle of a stroke of this thickness drawn inside the diameter;
            // diameter 100 and thickness 10 give 45.
            var arcCalcRadius = (diameter - thickness) / 2;
            var yOffset = Math.Cos(rangle) * arcCalcRadius;
            var xOffset = Math.Sin(rangle) * arcCalcRadius;

            // Y is subtracted because screen Y grows downward, so 0° is the top and angles run
            // clockwise: with the numbers above, angle 90 gives (95, 50) and angle 0 gives (50,
            // 5).
            return new Point(midPoint.X + xOffset, midPoint.Y - yOffset);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
