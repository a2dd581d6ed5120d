/*
 * Keeps a text box scrolled to the bottom as text changes, but only while the last line was
 * visible at the latest scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework.TextBoxes
{
    public class AutoScrollBehavior : Behavior<TextBox>
    {
        private bool _autoScroll;

        protected override void OnAttached()
        {
            AssociatedObject.AddHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(OnAssociatedObjectScroll));
            AssociatedObject.TextChanged += OnAssociatedObjectTextChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.RemoveHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(OnAssociatedObjectScroll));
            AssociatedObject.TextChanged -= OnAssociatedObjectTextChanged;
        }

        private void OnAssociatedObjectScroll(object sender, RoutedEventArgs e)
        {
            _autoScroll = AssociatedObject.GetLastVisibleLineIndex() == AssociatedObject.LineCount - 1;
        }

        private void OnAssociatedObjectTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_autoScroll)
                AssociatedObject.ScrollToEnd();
        }
    }
}
