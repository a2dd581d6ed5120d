/*
 * Builds a MultiBinding that formats one or two bound arguments with either a literal format
 * string or a bound format, using one StringFormatConverter shared by all instances.
 */
using System;
using BrabeZa.Client.Windows.Framework.Converters;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.MarkupExtensions
{
    public class StringFormatExtension : MarkupExtension
    {
        private static readonly StringFormatConverter _converter = new StringFormatConverter();
        private readonly string _formatString;
        private readonly Binding _formatBinding;
        private readonly Binding[] _args;

        public StringFormatExtension(string format, Binding arg1)
        {
            _formatString = format;
            _args = new[] { arg1 };
        }

        public StringFormatExtension(string format, Binding arg1, Binding arg2)
        {
            _formatString = format;
            _args = new[] { arg1, arg2 };
        }

        public StringFormatExtension(Binding format, Binding arg1)
        {
            _formatBinding = format;
            _args = new[] { arg1 };
        }

        public StringFormatExtension(Binding format, Binding arg1, Binding arg2)
        {
            _formatBinding = format;
            _args = new[] { arg1, arg2 };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var multiBind = new MultiBinding {Converter = _converter};

            // The format always goes first, so the converter receives it as values[0] and the
            // arguments after it in constructor order; a literal string is wrapped in a binding
            // whose Source is that string.
            multiBind.Bindings.Add(_formatBinding ?? new Binding {Source = _formatString});

            foreach (var argBinding in _args)
                multiBind.Bindings.Add(argBinding);

            // Returns what MultiBinding.ProvideValue gives for the target, so the extension acts
            // like writing the MultiBinding directly.
            return multiBind.ProvideValue(serviceProvider);

        }
    }
}
