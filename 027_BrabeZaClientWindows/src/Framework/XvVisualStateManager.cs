/*
 * A single shared VisualStateManager that can turn off state transitions for every element using
 * it. When DisableTransitions is set, it switches states without transitions and skips the new
 * state's storyboard straight to its end. The inheriting Use attached property installs it as the
 * custom manager on an element and on all its descendants.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public class XvVisualStateManager : VisualStateManager
    {
        public static readonly XvVisualStateManager Instance = new XvVisualStateManager();

        public bool DisableTransitions { get; set; }

        private XvVisualStateManager()
        {
        }

        protected override bool GoToStateCore(FrameworkElement control, FrameworkElement stateGroupsRoot,
            string stateName, VisualStateGroup group, VisualState state, bool useTransitions)
        {
            // A missing group or state returns false without calling the base class.
            if (group != null && state != null)
            {
                // Transitions run only if the caller asked for them, they are not disabled, and
                // the control exists and is loaded.
                var result = base.GoToStateCore(control, stateGroupsRoot, stateName, group, state,
                    useTransitions
                    && !DisableTransitions
                    && control != null
                    && control.IsLoaded);
                if (DisableTransitions && result)
                {
                    // if control is not set we can use stateGroupsRoot since as templated can always have control
                    state.Storyboard?.SkipToFill(control ?? stateGroupsRoot);
                }
                return result;
            }

            return false;
        }

        /// <summary>
        /// Because the property inherits, setting Use on a root reaches every descendant. Each
        /// FrameworkElement receiving it has its custom manager set or cleared by the callback.
        /// </summary>
        public static readonly DependencyProperty UseProperty =
            DependencyProperty.RegisterAttached("Use", typeof(bool), typeof(XvVisualStateManager),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.Inherits,
                    OnApplyGloballyChanged)
                );

        public static void SetUse(UIElement element, bool value)
        {
            element.SetValue(UseProperty, value);
        }

        public static bool GetUse(UIElement element)
        {
            return (bool) element.GetValue(UseProperty);
        }

        private static void OnApplyGloballyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as FrameworkElement;

            if (control == null)
            {
                return;
            }

            if ((bool) e.NewValue)
            {
                SetCustomVisualStateManager(control, Instance);
            }
            else
            {
                SetCustomVisualStateManager(control, null);
            }
        }
    }
}
