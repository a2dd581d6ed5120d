/*
 * Drives a button's visual states from one State name plus the button's current condition.
 * UpdateState is called by value-change callbacks on IsMouseOver, IsPressed and IsEnabled, by
 * changes to State itself and by the Loaded override. It picks a suffix and moves the button to
 * the state named State + "_" + suffix. The first transition skips animations and later ones
 * animate.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BrabeZa.Client.Windows.Framework.Theme;

namespace BrabeZa.Client.Windows.Framework.Buttons
{
    public class ButtonStatesBehavior : TemplateReloadBehavior<Button>
    {
        /// <summary>
        /// False until the first GoToState, so the initial state is applied without transitions;
        /// OnDetaching resets it so a later attach snaps again.
        /// </summary>
        private bool _isStateInitialized;

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(string), typeof(ButtonStatesBehavior), new FrameworkPropertyMetadata(OnStateChanged));

        public string State
        {
            get { return (string)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Registers one value-change callback per property; OnDetaching removes the same three
            // with the same handler.
            DependencyPropertyDescriptor.FromProperty(UIElement.IsMouseOverProperty, typeof(Button)).AddValueChanged(AssociatedObject, OnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(Button)).AddValueChanged(AssociatedObject, OnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(UIElement.IsEnabledProperty, typeof(Button)).AddValueChanged(AssociatedObject, OnPropertyChanged);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            DependencyPropertyDescriptor.FromProperty(UIElement.IsMouseOverProperty, typeof(Button)).RemoveValueChanged(AssociatedObject, OnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(Button)).RemoveValueChanged(AssociatedObject, OnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(UIElement.IsEnabledProperty, typeof(Button)).RemoveValueChanged(AssociatedObject, OnPropertyChanged);

            AssociatedObject.Loaded -= OnLoaded;
            _isStateInitialized = false;
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ButtonStatesBehavior)d).UpdateState();
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            UpdateState();
        }

        private void OnPropertyChanged(object sender, System.EventArgs e)
        {
            UpdateState();
        }

        private void UpdateState()
        {
            // Nothing happens before attach or while State is null or empty, and the flag stays
            // false.
            if (AssociatedObject == null || string.IsNullOrEmpty(State))
                return;

            // Disabled wins over Pressed, which wins over MouseOver; e.g. State "Primary" on an
            // enabled, pressed, hovered button gives "Primary_Pressed".
            var suffix = !AssociatedObject.IsEnabled ? "Disabled" :
                        AssociatedObject.IsPressed ? "Pressed" :
                        (AssociatedObject.IsMouseOver ? "MouseOver" : "Normal");

            VisualStateManager.GoToState(AssociatedObject, State + "_" + suffix, _isStateInitialized);
            _isStateInitialized = true;
        }
    }
}
