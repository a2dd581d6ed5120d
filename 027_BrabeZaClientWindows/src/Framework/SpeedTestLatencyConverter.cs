/*
 * Holds a latency converter and a small placeholder tokenizer. The converter takes a
 * SpeedTestState and a latency double and renders whole milliseconds, an error text for negative
 * values, or placeholders. Latency is shown as soon as it has been measured and stays through
 * download and finish. Tokenizer splits a format string around numbered placeholders such as {0}
 * into Token objects, flagging each placeholder as a hyperlink or as bold.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BrabeZa.Client.Windows.SpeedTest;

namespace BrabeZa.Client.Windows.Framework
{
    public class SpeedTestLatencyConverter : IMultiValueConverter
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

            if (!(values[1] is double))
            {
                throw new ArgumentException("Second argument is not a double");
            }

            var state = (SpeedTestState)values[0];
            var latency = (double)values[1];
            // Latency is rounded to whole milliseconds, so 23.6 gives "24 ms" and 0.4 gives "0
            // ms". This string is used only when the latency is positive.
            var speedString = String.Format("{0:0} ms", latency);

            switch (state)
            {
                case SpeedTestState.Prepared:
                case SpeedTestState.Canceled:
                    {
                        if (latency > 0)
                        {
                            return speedString;
                        }
                        else if (latency < 0)
                        {
                            return SpeedTestEntryViewModel.Error;
                        }
                        else
                        {
                            return state == SpeedTestState.Canceled ? SpeedTestEntryViewModel.Canceled : "--";
                        }
                    }
                // While latency is still being measured, the value is not shown, even if it is
                // already positive.
                case SpeedTestState.Waiting:
                case SpeedTestState.MeasureLatency:
                    {
                        return SpeedTestEntryViewModel.Pending;
                    }
                // From LatencyMeasured on, the latency value is displayed, and it keeps being
                // displayed through download measurement and finish.
                case SpeedTestState.LatencyMeasured:
                case SpeedTestState.MeasureDownloadSpeed:
                case SpeedTestState.Finished:
                    {
                        if (latency > 0)
                        {
                            return speedString;
                        }
                        else if (latency < 0)
                        {
                            return SpeedTestEntryViewModel.Error;
                        }
                        else
                        {
                            return "--";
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

    /// <summary>
    /// One piece of a split format string. Value holds the text, and the flags tell a renderer
    /// whether that piece is a placeholder to draw as a hyperlink or in bold. Only Value can change
    /// after construction.
    /// </summary>
    public class Token
    {

        public object Value { get; set; }
        public bool IsHyperlink { get; }
        public bool IsBold { get; }

        public Token(object value, bool isHyperLink = false, bool isBold = false)
        {
            Value = value;
            IsHyperlink = isHyperLink;
            IsBold = isBold;
        }
    }

    public static class Tokenizer
    {
        public static System.Collections.Generic.List<Token> ParseTokens(string format)
        {
            System.Collections.Generic.List<Token> tokens = new System.Collections.Generic.List<Token>();
            // The capturing group makes Regex.Split keep the matched placeholders in its output,
            // so "Go {0} now" gives "Go ", "{0}" and " now". A placeholder at either end produces
            // an empty string piece, and that piece is also added as a plain token.
            string[] output = System.Text.RegularExpressions.Regex.Split(format, @"({\d+})");

            foreach (string op in output)
            {
                // Placeholder pieces become hyperlink tokens, and the text between them stays
                // plain.
                if (System.Text.RegularExpressions.Regex.IsMatch(op, @"({\d+})"))
                {
                    tokens.Add(new Token(op, true, false));
                }
                else
                {
                    tokens.Add(new Token(op, false, false));
                }
            }
            return tokens;
        }

        /// <summary>
        /// Same split as ParseTokens, but placeholders are flagged bold instead of as hyperlinks,
        /// and no token is ever both.
        /// </summary>
        public static System.Collections.Generic.List<Token> ParseTokensForBold(string format)
        {
            System.Collections.Generic.List<Token> tokens = new System.Collections.Generic.List<Token>();
            string[] output = System.Text.RegularExpressions.Regex.Split(format, @"({\d+})");

            foreach (string op in output)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(op, @"({\d+})"))
                {
                    tokens.Add(new Token(op, false, true));
                }
                else
                {
                    tokens.Add(new Token(op, false, false));
                }
            }
            return tokens;
        }
    }
}
