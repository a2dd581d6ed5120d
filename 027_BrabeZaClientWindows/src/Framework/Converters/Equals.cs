/*
 * A converter that reports whether the bound value equals To via object.Equals, returning a boxed
 * bool in both directions. The comparison is type-sensitive: a boxed int 1 against the string "1"
 * gives false, and null equals only null.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.Converters
{
    public class Equals : MarkupExtension, IValueConverter
    {
        public Equals(object to)
        {
            To = to;
        }

        public object To { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return object.Equals(value, To);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return object.Equals(value, To);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
