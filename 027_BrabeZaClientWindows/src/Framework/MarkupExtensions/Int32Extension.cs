/*
 * Returns Value as a boxed int, so markup can supply an Int32 instead of a string.
 */
using System;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.MarkupExtensions
{
    public class Int32Extension : MarkupExtension
    {
        public Int32Extension(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        public override object ProvideValue(IServiceProvider sp)
        {
            return Value;
        }
    }
}
