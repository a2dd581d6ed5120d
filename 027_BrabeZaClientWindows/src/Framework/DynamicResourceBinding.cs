using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// A dynamic resource reference that passes the resource value through a converter. The
    /// resource is referenced on an attached property of the target element, and the target
    /// property binds to that attached property, so a resource change (e.g. a language switch)
    /// reaches the converter again.
    /// </summary>
    public class DynamicResourceBinding : DynamicResourceExtension
    {
        private static readonly DependencyProperty ResourceValueProperty =
            DependencyProperty.RegisterAttached("ResourceValue", typeof(object), typeof(DynamicResourceBinding));

        public DynamicResourceBinding(object resourceKey) : base(resourceKey)
        {
        }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            switch (target?.TargetObject)
            {
                case FrameworkElement element:
                    element.SetResourceReference(ResourceValueProperty, ResourceKey);
                    break;
                case FrameworkContentElement contentElement:
                    contentElement.SetResourceReference(ResourceValueProperty, ResourceKey);
                    break;
                default:
                    // Inside a template the target is not known yet; markup re-evaluates later.
                    return this;
            }

            var binding = new Binding
            {
                Path = new PropertyPath("(0)", ResourceValueProperty),
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Converter = Converter,
                ConverterParameter = ConverterParameter
            };
            return binding.ProvideValue(serviceProvider);
        }
    }
}
