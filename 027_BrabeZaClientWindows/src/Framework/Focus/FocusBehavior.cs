/*
 * Moves keyboard focus to the attached element: once when InitialFocus is true, and on visibility
 * changes while FocusWhenVisible is true.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework.Focus
{
    public class FocusBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty InitialFocusProperty = DependencyProperty.Register(nameof(InitialFocus), typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false, OnInitialFocusChanged));
        public static readonly DependencyProperty FocusWhenVisibleProperty = DependencyProperty.Register(nameof(FocusWhenVisible), typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false));

        public bool InitialFocus
        {
            get { return (bool)GetValue(InitialFocusProperty); }
            set { SetValue(InitialFocusProperty, value); }
        }

        public bool FocusWhenVisible
        {
            get { return (bool)GetValue(FocusWhenVisibleProperty); }
            set { SetValue(FocusWhenVisibleProperty, value); }
        }

        /// <summary>
        /// Handles InitialFocus turning true after attach; before attach AssociatedObject is null,
        /// so the null check skips it and OnAttached applies the value instead.
        /// </summary>
        private static void OnInitialFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var t = (FocusBehavior)d;
            if (e.NewValue is bool v && v)
                t.AssociatedObject?.Focus();
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.IsVisibleChanged += OnAssociatedObjectIsVisibleChanged;
            if (InitialFocus)
                AssociatedObject.Focus();
        }

        /// <summary>
        /// IsVisibleChanged fires both when the element is shown and when it is hidden, and Focus
        /// is called in both cases while FocusWhenVisible is true.
        /// </summary>
        private void OnAssociatedObjectIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (FocusWhenVisible)
            {
                AssociatedObject.Focus();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removes the handler added in OnAttached, so the element no longer calls into this
            // behavior.
            AssociatedObject.IsVisibleChanged -= OnAssociatedObjectIsVisibleChanged;
        }
    }
}
