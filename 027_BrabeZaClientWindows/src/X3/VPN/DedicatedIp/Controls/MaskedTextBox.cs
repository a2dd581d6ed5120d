/*
 * A TextBox that shows either a stored value or a run of mask characters of the same length.
 * MaskedText holds the value, and whenever it, Mask or MaskChar changes, SetText recomputes the
 * displayed Text. The flow is one-way here: editing Text does not feed back into MaskedText.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    public class MaskedTextBox : TextBox
    {
        public static readonly DependencyProperty MaskCharProperty =
            DependencyProperty.RegisterAttached(nameof(MaskChar),
                typeof(char),
                typeof(MaskedTextBox),
                new FrameworkPropertyMetadata(RefreshTextCallback));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.RegisterAttached(nameof(Mask),
                typeof(bool),
                typeof(MaskedTextBox),
                new FrameworkPropertyMetadata(RefreshTextCallback));

        public static readonly DependencyProperty MaskedTextProperty =
            DependencyProperty.RegisterAttached(nameof(MaskedText),
                typeof(string),
                typeof(MaskedTextBox),
                new FrameworkPropertyMetadata(MaskedTextChangedCallback));

        private static void MaskedTextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MaskedTextBox)?.SetText(e.NewValue?.ToString());
        }

        /// <summary>
        /// Mask or MaskChar changed, so the current MaskedText is shown again with the new setting.
        /// </summary>
        private static void RefreshTextCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textToSet = d as MaskedTextBox;
            textToSet?.SetText(textToSet.MaskedText);
        }

        public bool Mask
        {
            get => (bool)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public char MaskChar
        {
            get => (char)GetValue(MaskCharProperty);
            set => SetValue(MaskCharProperty, value);
        }

        public string MaskedText
        {
            get => (string)GetValue(MaskedTextProperty);
            set => SetValue(MaskedTextProperty, value);
        }

        private void SetText(string value)
        {
            // With Mask on, a value of "abc" and a MaskChar of '*' become "***", and a null value
            // gives an empty string; with Mask off, the value is shown as it is, null included.
            var text = Mask ? string.Empty.PadLeft(value?.Length ?? 0, MaskChar) : value;
            SetValue(TextProperty, text);
        }
    }
}
