/*
 * Holds two sets of attached properties. Animated only stores a Visibility per element, defaulting
 * to Visible, and reacts to nothing. StateManager drives visual states from a bound string. Each
 * non-null change sends the element to the named state through both GoToState and
 * GoToElementState. This happens at once if the element is loaded, or otherwise on its next Loaded
 * event.
 */
using System;
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public static class Animated
    {
        /// <summary>
        /// Stored only; no change callback is registered.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(Animated), new PropertyMetadata(Visibility.Visible));

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(VisibilityProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(VisibilityProperty, value);
        }
    }

    public static class StateManager
    {
        // Attached DependencyProperty to get/set a string identifying the current state.
        public static readonly DependencyProperty VisualStateProperty =
            DependencyProperty.RegisterAttached(
                "VisualState", typeof(string), typeof(StateManager),
                new PropertyMetadata(OnVisualStateChanged));

        public static string GetVisualState(DependencyObject obj)
        {
            return (string)obj.GetValue(VisualStateProperty);
        }

        public static void SetVisualState(DependencyObject obj, string value)
        {
            obj.SetValue(VisualStateProperty, value);
        }

        private static void OnVisualStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string state = (string)e.NewValue;
            // Clearing to null leaves the element in whatever state it is in.
            if (state == null)
                return;

            FrameworkElement ctrl = sender as FrameworkElement;
            if (ctrl == null)
                throw new InvalidOperationException("This attached property only supports types derived from FrameworkElement.");

            if (ctrl.IsLoaded)
            {
                // Transitions play only when moving from a previous state; the first state set is
                // applied instantly.
                bool useTransitions = (string)e.OldValue != null;
#pragma warning disable 612
                // GoToState searches the state groups of the element's template and
                // GoToElementState those on the element itself, so calling both covers either
                // placement.
                VisualStateManager.GoToState(ctrl, state, useTransitions);
#pragma warning restore 612
                VisualStateManager.GoToElementState(ctrl, state, useTransitions);
            }
            else
            {
                // Declared before it is assigned, so the lambda can unsubscribe itself and run
                // once. If the state changes twice before loading, two handlers run in order and
                // the later state wins.
                RoutedEventHandler onLoaded = null;
                onLoaded = (_, __) =>
                {
#pragma warning disable 612
                    VisualStateManager.GoToState(ctrl, state, false);
#pragma warning restore 612
                    VisualStateManager.GoToElementState(ctrl, state, false);
                    ctrl.Loaded -= onLoaded;
                };
                ctrl.Loaded += onLoaded;
            }
        }
    }
}
