/*
 * Each ProvideValue call creates a new AndConverter, so every markup use gets its own instance.
 */
using System;
using BrabeZa.Client.Windows.Framework.Converters;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.MarkupExtensions
{
    public class AndConverterExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new AndConverter();
        }
    }
}
