/*
 * Exposes an attached IsPressed flag on the associated element that is set on PreviewMouseDown and
 * cleared on PreviewMouseUp for any mouse button, so styles or triggers can react to presses.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    public class IsPressedBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.RegisterAttached("IsPressed", typeof(bool), typeof(IsPressedBehavior), new UIPropertyMetadata(false));

        public static bool GetIsPressed(DependencyObject element)
        {
            return (bool)element.GetValue(IsPressedProperty);
        }

        public static void SetIsPressed(DependencyObject element, bool value)
        {
            element.SetValue(IsPressedProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseDown += OnMouseDown;
            AssociatedObject.PreviewMouseUp += OnMouseUp;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= OnMouseDown;
            AssociatedObject.PreviewMouseUp -= OnMouseUp;

            base.OnDetaching();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // SetCurrentValue changes the effective value without replacing a binding set on
            // IsPressed. The Preview events are tunneling, so they arrive even if a child handles
            // the mouse event.
            AssociatedObject.SetCurrentValue(IsPressedProperty, true);
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            AssociatedObject.SetCurrentValue(IsPressedProperty, false);
        }
    }
}
