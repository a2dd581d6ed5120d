/*
 * Saves and restores ScrollViewer vertical offsets through two attached properties. A class
 * handler records each ScrollViewer's offset into ScrollPosition, and setting ScrollToPosition
 * scrolls to the given offset. Binding both lets a position be saved and re-applied later.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    public static class TreeViewScrollStateHelper
    {
        public static readonly DependencyProperty ScrollPositionProperty = DependencyProperty.RegisterAttached("ScrollPosition", typeof(double), typeof(TreeViewScrollStateHelper), new PropertyMetadata(0.0, OnScrollPositionChanged));

        private static void OnScrollPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static void SetScrollPosition(UIElement element, double value)
        {
            element.SetValue(ScrollPositionProperty, value);
        }

        public static double GetScrollPosition(UIElement element)
        {
            return (double)element.GetValue(ScrollPositionProperty);
        }

        /// <summary>
        /// The callback runs only when the value actually changes. Because the default is 0.0,
        /// setting 0 first does nothing, and setting the same offset twice scrolls only once. The
        /// target must be a ScrollViewer, because the callback casts to one.
        /// </summary>
        public static readonly DependencyProperty ScrollToPositionProperty = DependencyProperty.RegisterAttached("ScrollToPosition", typeof(double), typeof(TreeViewScrollStateHelper), new PropertyMetadata(0.0, OnScrollToPositionChanged));

        private static void OnScrollToPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = (ScrollViewer)d;

            if (e.NewValue != null)
            {
                scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
                // Updating layout straight away makes the new offset take effect before the
                // handler returns.
                scrollViewer.UpdateLayout();
            }
        }

        public static void SetScrollToPosition(UIElement element, double value)
        {
            element.SetValue(ScrollToPositionProperty, value);
        }

        public static double GetScrollToPosition(UIElement element)
        {
            return (double)element.GetValue(ScrollToPositionProperty);
        }

        /// <summary>
        /// The class handler is registered once, when the type is first used. It covers every
        /// ScrollViewer in the application, and handled events too.
        /// </summary>
        static TreeViewScrollStateHelper()
        {
            EventManager.RegisterClassHandler(typeof(ScrollViewer), ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(OnScrollChanged), true);
        }

        private static void OnScrollChanged(object sender, RoutedEventArgs args)
        {
            var routedEventArgs = (ScrollViewer)sender;
            var verticalOffset = routedEventArgs.VerticalOffset;
            // This overwrites ScrollPosition on every scroll change, so it always holds the latest
            // offset.
            SetScrollPosition(routedEventArgs, verticalOffset);
        }
    }
}
