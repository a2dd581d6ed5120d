/*
 * Markup extension that binds a target to a dynamic resource by key. The resource value is passed
 * through SplitFormatStringConverter with the given index as converter parameter, and producing
 * the value is left to the stored DynamicResourceBinding.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    [MarkupExtensionReturnType(typeof(BindingExpression))]
    public class SplitFormatExtension : MarkupExtension
    {
        private readonly System.Windows.DynamicResourceExtension _extension;

        public SplitFormatExtension(string resourceKey, int index)
        {
            // DynamicResourceBinding is held as a DynamicResourceExtension, and ProvideValue
            // forwards the service provider to it unchanged.
            _extension = new DynamicResourceBinding(resourceKey)
            {
                Converter = new SplitFormatStringConverter(),
                ConverterParameter = index
            };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _extension.ProvideValue(serviceProvider);
        }
    }
}
