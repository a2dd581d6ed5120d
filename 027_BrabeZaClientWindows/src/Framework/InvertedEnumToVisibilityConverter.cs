/*
 * Hides an element when the bound enum value matches the member named by a string parameter, or
 * any name in a string array, and shows it otherwise. This is the reverse of the match logic in
 * enum-to-visibility conversion.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class InvertedEnumToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An undefined value is collapsed, not shown, even though matches are inverted
            // elsewhere.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return Visibility.Collapsed;
            }

            var enumParameter = parameter as string;
            if (enumParameter != null)
            {
                object parameterValue = Enum.Parse(value.GetType(), enumParameter);
                return parameterValue.Equals(value) ? Visibility.Collapsed : Visibility.Visible;
            }

            var enumArray = parameter as string[];
            if (enumArray == null)
            {
                // Any other parameter, including null or an enum value, also collapses the
                // element.
                return Visibility.Collapsed;
            }

            object[] compareValue = enumArray.Select(param => Enum.Parse(value.GetType(), param)).ToArray();

            return compareValue.Contains(value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
