/*
 * On attach, replaces the TextBlock's inlines with Format's text split at {n} placeholders,
 * interleaved with the Inlines given as XAML content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Microsoft.Xaml.Behaviors;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    [ContentProperty(nameof(Inlines))]
    public class InlineFormatBehavior : Behavior<TextBlock>
    {
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format), typeof(string), typeof(InlineFormatBehavior), new PropertyMetadata(default(string)));

        public List<Inline> Inlines { get; } = new List<Inline>();

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        protected override void OnAttached()
        {
            var regex = new Regex(@"{\d+}");
            var parts = regex.Split(Format);
            var inlines = Inlines?.ToArray() ?? new Inline[0];

            AssociatedObject.Inlines.Clear();
            // Inline i goes after piece i and the placeholder's number is ignored: "Read {0} now"
            // with [link] gives Run "Read ", link, Run " now". Inlines past the piece count are
            // dropped, and empty Runs are kept.
            AssociatedObject.Inlines.AddRange(parts.SelectMany((x, i) => new[] { new Run(x), inlines.Length > i ? inlines[i] : null }).Where(x => x != null));

            base.OnAttached();
        }
    }
}
