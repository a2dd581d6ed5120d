/*
 * Multi-binding converter that turns a speed test's state and measured download speed into display
 * text. It expects a SpeedTestState followed by a double and throws when either is missing or of
 * the wrong type. Idle states show the formatted speed, an error text for a negative speed, or a
 * placeholder. Measuring states show pending text or the speed so far.
 */
using BrabeZa.Client.Windows.SpeedTest;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class SpeedTestDownloadConverter : IMultiValueConverter
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<SpeedTestDownloadConverter>();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any values beyond the first two are ignored.
            if (values.Length < 2)
            {
                throw new IndexOutOfRangeException("Incorrect length of input array");
            }

            if (!(values[0] is SpeedTestState))
            {
                throw new ArgumentException("First argument is not a SpeedTestState");
            }

            if (!(values[1] is double))
            {
                throw new ArgumentException("Second argument is not a double");
            }

            var state = (SpeedTestState)values[0];
            var speed = (double)values[1];

            switch (state)
            {
                case SpeedTestState.Prepared:
                case SpeedTestState.Canceled:
                    {
                        // The sign of the speed decides the text: a positive value is a measured
                        // result, a negative value shows the error text, and zero means there is
                        // nothing to show.
                        if (speed > 0)
                        {
                            return SpeedTestFormatUtils.FormatDownloadSpeed(speed);
                        }
                        else if (speed < 0)
                        {
                            return SpeedTestEntryViewModel.Error;
                        }
                        else
                        {
                            // A zero speed after a cancel shows the canceled text, while a
                            // prepared test with no result shows "--".
                            return state == SpeedTestState.Canceled ? SpeedTestEntryViewModel.Canceled : "--";
                        }
                    }
                case SpeedTestState.Waiting:
                case SpeedTestState.MeasureLatency:
                case SpeedTestState.LatencyMeasured:
                    {
                        return SpeedTestEntryViewModel.Pending;
                    }
                case SpeedTestState.Finished:
                    {
                        // Finished formats the speed whatever its sign, unlike the index and
                        // latency converters, which check for zero and negative values.
                        return SpeedTestFormatUtils.FormatDownloadSpeed(speed);
                    }
                case SpeedTestState.MeasureDownloadSpeed:
                    {
                        // We shouldn't rely on speed value by this time (maybe it received enough new values),
                        // but let's check it just in case
                        if (speed > 0)
                        {
                            return SpeedTestFormatUtils.FormatDownloadSpeed(speed);
                        }
                        else
                        {
                            // Until the first positive sample arrives, the cell stays blank
                            // instead of showing pending text.
                            return String.Empty;
                        }
                    }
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
