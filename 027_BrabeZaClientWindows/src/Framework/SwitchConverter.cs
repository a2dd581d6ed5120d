/*
 * Maps a bound value to a result by scanning the switch cases in order. It returns the first
 * matching case, otherwise the first default case, otherwise Default.
 */
#region

using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

#endregion

namespace BrabeZa.Client.Windows.Framework
{
    [ContentProperty("Cases")]
    public class SwitchConverter : IValueConverter
    {
        public SwitchCaseList Cases { get; } = new SwitchCaseList();

        public object Default { get; set; }

        public object Convert(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (ISwitchCase _case in Cases.OfType<ISwitchCase>())
            {
                // Matching uses object.Equals, so the types must agree: a boxed int 2 does not
                // match a Value of "2" written in XAML as text.
                if (Equals(value, _case.Value))
                {
                    return _case.Result;
                }
            }

            IDefaultCase defaultCase = Cases.OfType<IDefaultCase>().FirstOrDefault();
            return defaultCase == null ? Default : defaultCase.Result;
        }

        public object ConvertBack(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion works one way only.
            throw new NotSupportedException();
        }
    }
}
