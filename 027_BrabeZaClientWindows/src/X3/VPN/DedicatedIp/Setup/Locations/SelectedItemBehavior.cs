/*
 * Keeps a RadioButton and a SelectedItem value in step in both directions. Checking the button
 * stores its DataContext as SelectedItem, and a new SelectedItem checks the button when its
 * DataContext is that object and unchecks it otherwise. With one behavior per button, all bound to
 * the same value, the buttons show a single selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    public class SelectedItemBehavior : Behavior<RadioButton>
    {
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem",
            typeof(object),
            typeof(SelectedItemBehavior),
            new PropertyMetadata(null, OnSelectedItemChanged));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Checked += OnRadioButtonChecked;
        }

        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            var radioButton = (RadioButton)sender;
            SelectedItem = radioButton.DataContext;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (SelectedItemBehavior)d;

            // The == on object is a reference comparison, so an equal but separate instance leaves
            // the button unchecked.
            if (behavior.AssociatedObject.DataContext == e.NewValue)
            {
                behavior.AssociatedObject.IsChecked = true;
            }
            else
            {
                behavior.AssociatedObject.IsChecked = false;
            }
        }
    }
}
