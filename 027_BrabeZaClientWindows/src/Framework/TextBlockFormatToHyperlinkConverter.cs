/*
 * Rebuilds a TextBlock's inlines from a format string. values[0] is the target TextBlock,
 * values[1] is the string handed to Tokenizer.ParseTokens, and values[2] onward fill the
 * placeholder tokens {0}, {1} and so on. Hyperlink tokens are added as Buttons and all others as
 * Runs; the same TextBlock is returned, or null when fewer than three values arrive.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace BrabeZa.Client.Windows.Framework
{
    public class TextBlockFormatToHyperlinkConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length >= 3)
            {
                var textBlock = values[0] as TextBlock;
                var tokens = Tokenizer.ParseTokens(values[1] as string);
                var hyperLinkIndex = 0;
                // values[i] replaces the first token whose Value is exactly "{" + (i - 2) + "}",
                // so values[3] fills "{1}". A value with no matching token is dropped.
                for (var i = 2; i < values.Length; i++)
                {
                    var token = tokens.FirstOrDefault(p => string.Equals(p.Value as string, "{" + hyperLinkIndex + "}"));
                    if (token != null)
                        token.Value = values[i];
                    hyperLinkIndex++;
                }

                textBlock.Inlines.Clear();
                foreach (var token in tokens)
                {
                    if (token.IsHyperlink)
                    {
                        // By this point a hyperlink token's Value must be a Button, otherwise the
                        // cast throws.
                        textBlock.Inlines.Add((Button) token.Value);
                    }
                    else
                    {
                        textBlock.Inlines.Add(new Run(token.Value as string));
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
