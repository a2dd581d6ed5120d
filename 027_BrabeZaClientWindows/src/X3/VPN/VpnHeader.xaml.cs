/*
 * Content control that switches between the "Promo" and "Normal" visual states according to its
 * IsPromoActive dependency property. The state is first set without transitions when the template
 * is applied. After that, the property-changed callback sets it again with transitions each time
 * the value changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class VpnHeader : ContentControl
    {
        /// <summary>
        /// No default is given, so IsPromoActive starts false and the header begins in Normal.
        /// </summary>
        public static readonly DependencyProperty IsPromoActiveProperty =
            DependencyProperty.Register(nameof(IsPromoActive), typeof(bool), typeof(VpnHeader),
                new FrameworkPropertyMetadata(OnIsPromoActiveChanged)
            );

        public bool IsPromoActive
        {
            get { return (bool) GetValue(IsPromoActiveProperty); }
            set { SetValue(IsPromoActiveProperty, value); }
        }

        public VpnHeader()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Skipping transitions here lets the header appear directly in the right state instead
            // of animating in from the default.
            SetVisualState(useTransitions: false);
        }

        private static void OnIsPromoActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = (VpnHeader) d;
            instance.SetVisualState();
        }

        private void SetVisualState(bool useTransitions = true)
        {
            var stateName = IsPromoActive ? "Promo" : "Normal";
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }
    }
}
