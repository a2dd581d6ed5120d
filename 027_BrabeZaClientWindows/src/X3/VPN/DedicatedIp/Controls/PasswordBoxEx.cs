/*
 * A templated control exposing password text, read-only, masking, corner radius and watermark
 * settings as dependency properties for a style template to bind to; it holds no behaviour of its
 * own. The static constructor overrides DefaultStyleKey with this type, so WPF looks up a default
 * style keyed by PasswordBoxEx.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    public class PasswordBoxEx : Control
    {
        /// <summary>
        /// Defaults to null; it is registered with plain PropertyMetadata and no two-way flag, so a
        /// binding meant to read typed text back needs Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty
            = DependencyProperty.Register("Password",
                typeof(string),
                typeof(PasswordBoxEx),
                new PropertyMetadata(null));

        public static readonly DependencyProperty IsReadOnlyProperty
            = DependencyProperty.Register("IsReadOnly",
                typeof(bool),
                typeof(PasswordBoxEx),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to a zero CornerRadius, giving square corners unless a value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty
            = DependencyProperty.Register("CornerRadius",
                typeof(CornerRadius),
                typeof(PasswordBoxEx),
                new PropertyMetadata(new CornerRadius()));

        /// <summary>
        /// Defaults to true, so the text starts masked.
        /// </summary>
        public static readonly DependencyProperty MaskProperty
            = DependencyProperty.Register("Mask",
                typeof(bool),
                typeof(PasswordBoxEx),
                new PropertyMetadata(true));

        public static readonly DependencyProperty WaterMarkProperty
            = DependencyProperty.Register("WaterMark",
                typeof(string),
                typeof(PasswordBoxEx),
                new PropertyMetadata(null));

        public string Password
        {
            get => (string)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public bool Mask
        {
            get => (bool)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public string WaterMark
        {
            get => (string)GetValue(WaterMarkProperty);
            set => SetValue(WaterMarkProperty, value);
        }

        static PasswordBoxEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBoxEx),
                new FrameworkPropertyMetadata(typeof(PasswordBoxEx)));
        }
    }
}
