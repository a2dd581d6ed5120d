/*
 * Multi-binding converter that turns a speed test's state and a double index into display text. It
 * checks that it receives a SpeedTestState followed by a double. The index is printed with up to
 * three decimals, and zero and negative values map to placeholder and error text. Every measuring
 * state, including download measurement, shows the pending text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BrabeZa.Client.Windows.SpeedTest;

namespace BrabeZa.Client.Windows.Framework
{
    public class SpeedTestIndexConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
            {
                throw new IndexOutOfRangeException("Incorrect length of input array");
            }

            if (!(values[0] is SpeedTestState))
            {
                throw new ArgumentException("First argument is not a SpeedTestState");
            }

            if (!(values[1] is Double))
            {
                throw new ArgumentException("Second argument is not a double");
            }

            var state = (SpeedTestState)values[0];
            var index = (double)values[1];

            // The format keeps at most three decimals and drops trailing zeros; for example,
            // 12.34567 gives "12.346" and 2.5 gives "2.5". The current culture picks the decimal
            // separator.
            var speedString = String.Format("{0:0.###}", index);    // dismiss double precision

            switch (state)
            {
                case SpeedTestState.Prepared:
                case SpeedTestState.Canceled:
                    {
                        // A positive index shows the number, a negative one shows the error text,
                        // and zero falls through to the placeholders below.
                        if (index > 0)
                        {
                            return speedString;
                        }
                        else if (index < 0)
                        {
                            return SpeedTestEntryViewModel.Error;
                        }
                        else
                        {
                            return state == SpeedTestState.Canceled ? SpeedTestEntryViewModel.Canceled : "--";
                        }
                    }
                case SpeedTestState.Waiting:
                case SpeedTestState.MeasureLatency:
                case SpeedTestState.LatencyMeasured:
                // Unlike the download converter, no partial value is shown while download speed is
                // being measured.
                case SpeedTestState.MeasureDownloadSpeed:
                    {
                        return SpeedTestEntryViewModel.Pending;
                    }
                case SpeedTestState.Finished:
                    {
                        if (index > 0)
                        {
                            // Finished and has a value
                            return speedString;
                        }
                        else if (index == 0)
                        {
                            // A finished test with an index of zero shows "--", not the canceled
                            // text used for the canceled state.
                            return "--";
                        }
                        else
                        {
                            return SpeedTestEntryViewModel.Error;
                        }

                    }
                // Any state not listed yields an empty string.
                default:
                    return String.Empty;
            }
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
