/*
 * Keeps keyboard focus and a nullable IsFocused attached property in step in both directions.
 * Setting IsFocused to true focuses the element, and the element's own focus events write true or
 * false back. StayFocused has no callback of its own and is read only when the element becomes
 * visible. It therefore has an effect only on elements where IsFocused has been set.
 */
using System;
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public static class FocusExtension
    {
        #region StayFocused

        public static readonly DependencyProperty StayFocusedProperty =
            DependencyProperty.RegisterAttached(
                "StayFocused",
                typeof(bool?),
                typeof(FocusExtension),
                new FrameworkPropertyMetadata());

        public static bool? GetStayFocused(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (bool?)element.GetValue(StayFocusedProperty);
        }

        public static void SetStayFocused(DependencyObject element, bool? value)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(StayFocusedProperty, value);
        }

        #endregion

        #region IsFocused

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached(
                "IsFocused",
                typeof(bool?),
                typeof(FocusExtension),
                new FrameworkPropertyMetadata(IsFocusedChanged));

        public static bool? GetIsFocused(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (bool?)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject element, bool? value)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(IsFocusedProperty, value);
        }

        private static void IsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElements may carry IsFocused; the cast throws for any other object.
            FrameworkElement fe = (FrameworkElement)d;

            // The handlers are hooked when the value leaves its null default; after that, the
            // focus events keep it true or false.
            if (e.OldValue == null)
            {
                fe.GotFocus += FrameworkElement_GotFocus;
                fe.LostFocus += FrameworkElement_LostFocus;
                fe.IsVisibleChanged += OnIsVisibleChanged;
            }

            if (e.NewValue is bool && (bool)e.NewValue)
            {
                fe.Focus();
            }
        }

        private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement) sender;
            if (fe?.IsVisible != true)
            {
                return;
            }

            // Focus does not succeed on an invisible element, so a focus request made while the
            // element was hidden takes effect here once it is shown.
            if (GetIsFocused(fe) == true || GetStayFocused(fe) == true)
            {
                fe.Focus();
            }
        }

        /// <summary>
        /// GotFocus bubbles, so a descendant taking focus also sets IsFocused to true on this
        /// element.
        /// </summary>
        private static void FrameworkElement_GotFocus(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).SetValue(IsFocusedProperty, true);
        }

        private static void FrameworkElement_LostFocus(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).SetValue(IsFocusedProperty, false);
        }

        #endregion
    }
}
