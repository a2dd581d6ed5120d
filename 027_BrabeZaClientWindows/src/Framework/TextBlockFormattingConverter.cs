/*
 * Works like the hyperlink converter: values[0] is the TextBlock, values[1] is the format string
 * and values[2] onward fill the {0}, {1} placeholders. Here the tokens come from
 * Tokenizer.ParseTokensForBold, and each one becomes a Run whose weight depends on the token's
 * IsBold flag and on Inverse. The TextBlock passed in is cleared, refilled and returned; with
 * fewer than three values the result is null.
 */
using BrabeZa.Client.Windows.Framework;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace BrabeZa.Client.Windows.Framework
{
    public class TextBlockFormattingConverter : IMultiValueConverter
    {
        /// <summary>
        ///     Flag to set the text to be Bold by default and only the tags denamrked by **....** becomes normal
        /// </summary>
        public bool Inverse { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length >= 3)
            {
                // values[0] must be a TextBlock, otherwise textBlock is null and Inlines.Clear
                // throws.
                var textBlock = values[0] as TextBlock;

                var tokens = Tokenizer.ParseTokensForBold(values[1] as string);
                var boldIndex = 0;
                for (var i = 2; i < values.Length; i++)
                {
                    // Only the first token equal to "{n}" is replaced: values[2] fills "{0}" and
                    // values[4] fills "{2}".
                    var token = tokens.FirstOrDefault(p => string.Equals(p.Value as string, "{" + boldIndex + "}"));
                    if (token != null)
                        token.Value = values[i];
                    boldIndex++;
                }

                textBlock.Inlines.Clear();
                foreach (var token in tokens)
                {
                    // A bold token is Bold with Inverse off and Normal with Inverse on. A plain
                    // token is Bold with Inverse on; with Inverse off it gets no explicit weight,
                    // so it inherits the TextBlock's weight.
                    if (token.IsBold)
                    {
                        var run = new Run(token.Value as string);
                        if (Inverse)
                        {
                            run.FontWeight = FontWeights.Normal;
                        }
                        else
                        {
                            run.FontWeight = FontWeights.Bold;
                        }


                        textBlock.Inlines.Add(run);
                    }
                    else
                    {
                        if (Inverse)
                        {
                            textBlock.Inlines.Add(new Run(token.Value as string)
                            {
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                        {
                            textBlock.Inlines.Add((new Run(token.Value as string)));
                        }
                    }
                }

                return textBlock;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
