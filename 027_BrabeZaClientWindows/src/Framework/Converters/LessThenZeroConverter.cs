/*
 * A WPF value converter that returns true when a boxed int, double or long is below zero, or equal
 * to zero if AcceptEquality is set. It converts one way only, and ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework.Converters
{
	public class LessThenZeroConverter : IValueConverter
	{
		public bool AcceptEquality { get; set; }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				if (value is int)
				{
					return (System.Convert.ToInt32(value) < 0) || (AcceptEquality && (System.Convert.ToInt32(value) == 0));
				}
				else if (value is double)
				{
					return (System.Convert.ToDouble(value) < 0) || (AcceptEquality && (System.Convert.ToDouble(value) == 0));
				}
				else if (value is long)
				{
					return (System.Convert.ToInt64(value) < 0) || (AcceptEquality && (System.Convert.ToInt64(value) == 0));
				}
			}
			// A null value and every other type, including float and decimal, reach this line and
			// give false.
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
