/*
 * Attached properties that expose a ScrollViewer's vertical offset for binding in both directions.
 * A class handler on ScrollChanged for every ScrollViewer copies VerticalOffset into
 * ScrollPosition, so a binding on that property follows the user's scrolling. Setting
 * ScrollToPosition does the reverse: its change callback scrolls the viewer to the new offset and
 * forces a layout pass.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Framework
{
    public static class TreeViewScrollStateHelper
    {
        public static readonly DependencyProperty ScrollPositionProperty =
        DependencyProperty.RegisterAttached("ScrollPosition", typeof(double), typeof(TreeViewScrollStateHelper), new PropertyMetadata(0.0, OnScrollPositionChanged));

        private static void OnScrollPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { }

        public static void SetScrollPosition(UIElement element, double value)
        {
            element.SetValue(ScrollPositionProperty, value);
        }

        public static double GetScrollPosition(UIElement element)
        {
            return (double)element.GetValue(ScrollPositionProperty);
        }


        static TreeViewScrollStateHelper()
        {
            // Passing true for handledEventsToo records the offset even when another handler has
            // already marked ScrollChanged handled; once this static constructor runs, it applies
            // to every ScrollViewer in the application.
            EventManager.RegisterClassHandler(typeof(ScrollViewer), ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(OnScrollChanged), true);
        }

        private static void OnScrollChanged(object sender, RoutedEventArgs args)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            var scrollPosition = scrollViewer.VerticalOffset;
            SetScrollPosition(scrollViewer, scrollPosition);
        }

        public static readonly DependencyProperty ScrollToPositionProperty =
        DependencyProperty.RegisterAttached("ScrollToPosition", typeof(double), typeof(TreeViewScrollStateHelper), new PropertyMetadata(0.0, OnScrollToPositionChanged));

        private static void OnScrollToPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback runs only when the value actually changes, so setting the same offset
            // twice does not scroll again; the cast requires the property to be set on a
            // ScrollViewer.
            ScrollViewer scrollViewer = (ScrollViewer)d;
            var propertyNewValue = e.NewValue;
            if (propertyNewValue != null)
            {
                scrollViewer.ScrollToVerticalOffset((double)propertyNewValue);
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
    }
}
