/*
 * Turns speed test rows into a plain-text report: three header lines, a blank line, a padded
 * column header, then one fixed-width line per entry, all joined with Environment.NewLine.
 * FormatDownloadSpeed also serves as the Mbps formatter for the download column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Client.Utils;

namespace BrabeZa.Client.Windows.SpeedTest
{
    public class SpeedTestFormatUtils
    {
        private const int LocationColumnWidth = 30;
        private const int LatencyColumnWidth = 20;
        private const int DownloadSpeedColumnWidth = 25;
        private const int SpeedIndexColumnWidth = 15;

        private static readonly ILog Log = LogManager.GetLogger<SpeedTestFormatUtils>();

        /// <summary>
        /// Negative values become the Error text, and NaN and zero become the Empty text. Any other
        /// value is multiplied by 8 and divided by 1,048,576; for example, 1,310,720 becomes
        /// 10,485,760 / 1,048,576, giving "10 Mbps". The result shows at most two decimals in the
        /// current culture.
        /// </summary>
        public static string FormatDownloadSpeed(double value)
        {
            if (value < 0.0)
            {
                return SpeedTestEntryViewModel.Error;
            }

            if (double.IsNaN(value))
            {
                return SpeedTestEntryViewModel.Empty;
            }

            if (value == 0)
            {
                return SpeedTestEntryViewModel.Empty;
            }

            value *= 8;

            return string.Format("{0:0.##} Mbps", value / (1024 * 1024));
        }

        public static string FormatSpeedTestResults(IEnumerable<ISpeedTestEntryViewModel> speedTestResults,
            DateTime speedTestFinishTime,
            Version version,
            string osVersionName)
        {
            var header = GenerateSpeedTestResultsHeader(speedTestFinishTime, version, osVersionName);
            var columnHeader = GenerateColumnHeader();
            var separator = Environment.NewLine;
            // Entries are formatted as Join enumerates them, and with no entries the report ends
            // in a newline after the column header.
            var lines = string.Join(separator, speedTestResults.Select(GenerateSpeedTestResultEntry));

            return string.Join(separator, new[] { header, string.Empty, columnHeader, lines });
        }

        public static string GenerateColumnHeader()
        {
            return "Location".PadRight(LocationColumnWidth) +
                   "Latency [ms]".PadRight(LatencyColumnWidth) +
                   "Download Speed [Mbps]".PadRight(DownloadSpeedColumnWidth) +
                   "Speed Index".PadRight(SpeedIndexColumnWidth);
        }

        public static string GenerateSpeedTestResultEntry(ISpeedTestEntryViewModel entry)
        {
            // PadRight never truncates, so a name longer than 30 characters pushes the later
            // columns to the right.
            var nameColumn = entry.Name.PadRight(LocationColumnWidth);
            // The 0 format rounds to a whole number; for example, 23.6 gives 24.
            var latencyColumn = FormatNumericColumn(entry.Latency, value => $"{value:0}", LatencyColumnWidth);
            var downloadSpeedColumn = FormatNumericColumn(entry.DownloadSpeed, FormatDownloadSpeed, DownloadSpeedColumnWidth);
            var speedIndexColumn = FormatNumericColumn(entry.SpeedIndex, value => $"{value:0}", SpeedIndexColumnWidth);

            return string.Join(string.Empty, new[] { nameColumn, latencyColumn, downloadSpeedColumn, speedIndexColumn });
        }

        private static string FormatNumericColumn(double value, Func<double, string> formatter, int columnWidth)
        {
            // Zero and NaN give n/a, and negatives give failed, before the formatter runs. So
            // FormatDownloadSpeed receives only positive values here.
            if (value == 0 || double.IsNaN(value))
            {
                return "n/a".PadRight(columnWidth);
            }

            if (value < 0)
            {
                return "failed".PadRight(columnWidth);
            }

            return formatter.Invoke(value).PadRight(columnWidth);
        }

        public static string GenerateSpeedTestResultsHeader(DateTime speedTestFinishTime, Version version, string osVersionName)
        {
            // The long date and time strings follow the current culture.
            var speedTestTime = "Speed tests run on: \t " + speedTestFinishTime.ToLongDateString() + " " + speedTestFinishTime.ToLongTimeString();
            var appVersion = "App version: \t " + version;
            var osVersion = "OS version: \t" + osVersionName;

            return string.Join(Environment.NewLine, new[] { speedTestTime, appVersion, osVersion });
        }
    }
}
