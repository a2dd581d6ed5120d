/*
 * Provides one absolute tolerance for comparing doubles; the clustering code uses it to detect
 * ties at the minimum distance.
 */
using System;

namespace BrabeZa
{
    /// <summary>
    /// Класс содержащий общие параметры
    /// </summary>
    public class Common
    {
        public const double Epsilon = 1e-9;
        public static bool IsEquals(double value1, double value2)
        {
            if ((double.IsNaN(value1) && !double.IsNaN(value2)) || (!double.IsNaN(value1) && double.IsNaN(value2)))
            {
                return false;
            }
            // The tolerance is absolute: 1.0 and 1.0000000005 compare equal, while two NaNs still
            // compare unequal.
            return Math.Abs(value1 - value2) < Epsilon;
        }

    }
}
