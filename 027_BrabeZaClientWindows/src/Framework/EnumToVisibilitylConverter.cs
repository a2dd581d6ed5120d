/*
 * Two one-way WPF converters turn an enum value into a Visibility by matching it against enum
 * member names given as the binding parameter, either a single name string or an array of names.
 * The plain converter shows the element on a match and the inverted one hides it on a match.
 * ConvertBack throws in both, so they suit only one-way bindings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace BrabeZa.Client.Windows.Framework
{
    public class EnumToVisibilitylConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values with no named member, such as a cast integer, are collapsed; a null value
            // throws because GetType is called on it.
            if (!Enum.IsDefined(value.GetType(), value)) return Visibility.Collapsed;

            var name = parameter as string;
            if (name != null)
            {
                // Enum.Parse throws for a name that is not a member of the value's enum type.
                object enumValue = Enum.Parse(value.GetType(), name);
                return enumValue.Equals(value) ? Visibility.Visible : Visibility.Collapsed;
            }
            var parameters = parameter as string[];
            if(parameters != null)
            {
                var isDefined = parameters.Select(param => Enum.Parse(value.GetType(), param)).Contains(value);
                return isDefined ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class InvertedEnumToVisibilitylConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the matching cases, an undefined value or an unrecognised parameter still
            // yields Collapsed, not the inverse.
            if (!Enum.IsDefined(value.GetType(), value)) return Visibility.Collapsed;

            var name = parameter as string;
            if (name != null)
            {
                object enumValue = Enum.Parse(value.GetType(), name);
                return enumValue.Equals(value) ? Visibility.Collapsed : Visibility.Visible;
            }
            var parameters = parameter as string[];
            if (parameters != null)
            {
                var isDefined = parameters.Select(param => Enum.Parse(value.GetType(), param)).Contains(value);
                return isDefined ? Visibility.Collapsed: Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
