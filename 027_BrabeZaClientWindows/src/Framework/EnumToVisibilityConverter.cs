/*
 * Shows an element only when a bound enum value matches the converter parameter. The parameter may
 * be an enum value, a member name string, or an array of member names. Undefined values and any
 * other kind of parameter collapse the element, and ConvertBack is not supported.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class EnumToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return Visibility.Collapsed;
            }

            var enumParam = parameter as Enum;
            if (enumParam != null)
            {
                // A parameter from a different enum type never matches, even with the same
                // underlying number.
                if (enumParam.GetType() == value.GetType() && Equals(enumParam, value))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            var enumParameter = parameter as string;
            if (enumParameter != null)
            {
                // Enum.Parse throws on a name that is not a member, so the string must spell a
                // member of the bound enum's type.
                object parameterValue = Enum.Parse(value.GetType(), enumParameter);

                return parameterValue.Equals(value) ? Visibility.Visible : Visibility.Collapsed;
            }

            var enumArray = parameter as string[];
            if (enumArray == null)
            {
                return Visibility.Collapsed;
            }

            // The element is visible when the value equals any listed member; for example,
            // {"A","B"} shows for A or for B.
            object[] compareValues = enumArray.Select(param => Enum.Parse(value.GetType(), param)).ToArray();

            return compareValues.Contains(value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
