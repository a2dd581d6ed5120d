/*
 * Value converter that picks Then for a boxed true and Else for anything else; as its own markup
 * extension it can be created and configured inline inside a binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    public class IfConverter : MarkupExtension, IValueConverter
    {
        public object Then { get; set; }
        public object Else { get; set; }

        /// <summary>
        /// True and False are aliases that read and write the same storage as Then and Else.
        /// </summary>
        [Obsolete("Use Then instead")]
        public object True
        {
            get => Then;
            set => Then = value;
        }

        [Obsolete("Use Else instead")]
        public object False
        {
            get => Else;
            set => Else = value;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False, null and any non-bool value all fall through to Else.
            return (value as bool? ?? false) ? Then : Else;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
