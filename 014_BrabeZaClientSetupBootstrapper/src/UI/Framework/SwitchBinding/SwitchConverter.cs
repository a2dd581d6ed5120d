/*
 * Value converter that picks a result from a case list. The first SwitchCase, in list order, whose
 * Value equals the input wins. Failing that, the first DefaultCase's Result is returned, and with
 * no DefaultCase, the Default property.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    [ContentProperty(nameof(Cases))]
    public class SwitchConverter : IValueConverter
    {
        public SwitchCaseList Cases { get; } = new SwitchCaseList();
        public object Default { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching uses object.Equals, so a boxed 1 does not match the string "1". For
            // example, with cases (1 → A), (1 → B) and Default D, input 1 gives A and input 2
            // gives D.
            foreach (var switchCase in Cases.OfType<SwitchCase>())
            {
                if (Equals(value, switchCase.Value))
                {
                    return switchCase.Result;
                }
            }

            // A DefaultCase takes priority over the Default property, even when its Result is
            // null.
            var defaultCase = Cases.OfType<DefaultCase>().FirstOrDefault();
            if (defaultCase == null)
            {
                return Default;
            }

            return defaultCase.Result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: any binding that writes back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
