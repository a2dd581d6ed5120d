/*
 * Fills a TextBlock from a Format string whose {n} placeholders are replaced, left to right, by
 * the inline elements declared as the behavior's content. It rebuilds the text on attach and on
 * every Format change. Only the count and position of placeholders matter; their digits are never
 * used as indexes. Text between placeholders becomes plain runs, so the TextBlock ends up
 * alternating run, inline, run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework
{
    [ContentProperty(nameof(Inlines))]
    public class InlineFormatBehavior : Behavior<TextBlock>
    {
        public List<Inline> Inlines { get; } = new List<Inline>();

        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format), typeof(string), typeof(InlineFormatBehavior), new PropertyMetadata(OnFormatChanged));

        public string Format
        {
            get => (string)this.GetValue(FormatProperty);
            set => this.SetValue(FormatProperty, value);
        }

        protected override void OnAttached()
        {
            this.SetInlines();
        }

        private static void OnFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InlineFormatBehavior)d).SetInlines();
        }

        private void SetInlines()
        {
            // Before attachment there is nothing to fill; OnAttached calls again once
            // AssociatedObject is set.
            if (this.AssociatedObject == null)
            {
                return;
            }

            // A null or empty Format leaves the existing content unchanged.
            if (string.IsNullOrEmpty(this.Format))
            {
                return;
            }

            // Regex.Split with no capture groups yields one more piece than there are matches,
            // possibly empty: "{0} b" splits into "" and " b".
            var formatCount = Regex.Matches(this.Format, @"{\d+}").Count;
            var formatSplits = Regex.Split(this.Format, @"{\d+}");
            var inlineEnumerable = Inlines?.ToArray() ?? new Inline[0];

            if (formatCount > 0)
            {
                // Make sure that the format matches the inlines of the textblock.
                if (inlineEnumerable.Count() != formatCount)
                {
                    // A mismatch between placeholders and declared inlines leaves the TextBlock as
                    // it was.
                    return;
                }

                // If the textblock doesn't already have the new inlines then add them.
                if (this.AssociatedObject.Inlines.Count != formatSplits.Count() + inlineEnumerable.Count())
                {
                    // Lays out an empty Run for each text piece with the matching inline after it,
                    // giving 2n+1 entries for n placeholders; the count check above skips this
                    // when that layout already exists.
                    this.AssociatedObject.Inlines.Clear();

                    for (int i = 0; i < formatSplits.Count(); i++)
                    {
                        this.AssociatedObject.Inlines.Add(new Run());

                        if (inlineEnumerable.Count() > i)
                        {
                            this.AssociatedObject.Inlines.Add(inlineEnumerable[i]);
                        }
                    }
                }

                // Now swap out the inline in the textblock for one of the same type but with the requested text.
                for (int i = 0; i < formatSplits.Count(); i++)
                {
                    // Each even slot holds a text run; it is removed and a Run with the piece's
                    // text is put back at the same index. For "a {0} b": [Run, X, Run] becomes ["a
                    // ", X, Run], then the last run is removed and " b" goes after X.
                    this.AssociatedObject.Inlines.Remove(this.AssociatedObject.Inlines.ElementAt(i * 2));

                    if (formatSplits.Count() > i * 2)
                    {
                        this.AssociatedObject.Inlines.InsertBefore(this.AssociatedObject.Inlines.ElementAt(i * 2), new Run(formatSplits[i]));
                    }
                    else
                    {
                        // Here the new run goes after the inline that preceded the removed slot,
                        // which puts it back at the same index.
                        this.AssociatedObject.Inlines.InsertAfter(this.AssociatedObject.Inlines.ElementAt((i * 2) - 1), new Run(formatSplits[i]));
                    }
                }
            }
            else
            {
                // With no placeholders the whole Format becomes one run and the declared inlines
                // are ignored.
                this.AssociatedObject.Inlines.Clear();
                this.AssociatedObject.Inlines.Add(new Run(this.Format));
            }
        }
    }
}
