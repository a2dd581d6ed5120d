/*
 * Binds an enum value to a bool through a parameter that names one enum member. Convert returns
 * whether the bound value equals that member, and ConvertBack returns the member only when the
 * bool is true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string enumParameter = parameter as string;
            if (enumParameter == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A value with no named member, such as a cast number outside the enum, gives
            // UnsetValue instead of false.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return DependencyProperty.UnsetValue;
            }

            object parameterValue = Enum.Parse(value.GetType(), enumParameter);

            return parameterValue.Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string enumParameter = parameter as string;
            var boolValue = (bool)value;

            // A false value yields Binding.DoNothing, so the source keeps whatever member another
            // control set.
            if (enumParameter != null && boolValue)
            {
                return Enum.Parse(targetType, enumParameter);
            }

            return Binding.DoNothing;
        }
    }
}
