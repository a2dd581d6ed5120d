/*
 * Wraps two bindings, a screen and an active flag, in one MultiBinding that runs through a single
 * shared ActiveScreenConverter, and returns whatever that MultiBinding provides for the target
 * property, so XAML can write both bindings inline as one markup extension.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    public class ActiveScreenExtension : System.Windows.Markup.MarkupExtension
    {
        private readonly Binding _screen;
        private readonly Binding _isActive;
        private static readonly ActiveScreenConverter Converter = new ActiveScreenConverter();

        public ActiveScreenExtension(Binding screen, Binding isActive)
        {
            _screen = screen;
            _isActive = isActive;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The converter receives the screen value first and the active flag second, in the
            // order they are added here.
            var binding = new MultiBinding
            {
                Converter = Converter,
                Bindings =
                {
                    _screen,
                    _isActive
                }
            };

            return binding.ProvideValue(serviceProvider);
        }
    }
}
