/*
 * A markup extension that returns itself, so the markup produces this object carrying Result,
 * which comes from the constructor or is set directly.
 */
using System;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.Bindings
{
    public class Default : MarkupExtension, IDefaultCase, ISwitchElement
    {
        public Default()
        {
            // Needed for the MarkupExtension decorator.
        }

        public Default(object result)
        {
            Result = result;
        }

        public object Result { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
