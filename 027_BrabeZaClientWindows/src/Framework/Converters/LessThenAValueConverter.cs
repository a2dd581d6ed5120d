/*
 * A converter returning true when the value is below CompareTo, or equal to it when AcceptEquality
 * is set; CompareTo defaults to 0.
 */
using System;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    public class LessThenAValueConverter : IValueConverter
    {
        public bool AcceptEquality { get; set; }

        public object CompareTo { get; set; }

        public LessThenAValueConverter()
        {
            CompareTo = 0;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only int, double and long values are compared, with CompareTo converted to the
            // value's own type; null and every other type, such as decimal or string, give false.
            if (value != null)
            {
                if (value is int)
                {
                    // E.g. value 5 with CompareTo 5 gives false, or true when AcceptEquality is
                    // set; value 4 gives true either way.
                    return (System.Convert.ToInt32(value) < System.Convert.ToInt32(CompareTo) ||
                        (AcceptEquality && System.Convert.ToInt32(value) == System.Convert.ToInt32(CompareTo)));
                }
                else if (value is double)
                {
                    return (System.Convert.ToDouble(value) < System.Convert.ToDouble(CompareTo) ||
                        (AcceptEquality && System.Convert.ToDouble(value) == System.Convert.ToDouble(CompareTo)));
                }
                else if (value is long)
                {
                    return (System.Convert.ToInt64(value) < System.Convert.ToInt64(CompareTo) ||
                        (AcceptEquality && System.Convert.ToInt64(value) == System.Convert.ToInt64(CompareTo)));
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
