/*
 * Tracks which TreeViewItem the mouse is directly over and whether the left button is held on it,
 * exposed as attached properties. Class handlers for MouseEnter and MouseLeave on every
 * TreeViewItem first clear the previously tracked item. They then raise a private bubbling
 * UpdateOverItem event from the element under the pointer. The first TreeViewItem that event
 * reaches stores itself in the shared _currentItem field and marks the event handled, so its
 * ancestors never claim it. IsMouseDirectlyOverItem is read-only and is computed by its coerce
 * callback, which compares the item with _currentItem whenever the property is invalidated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Framework
{
    public static class TreeViewStateHelper
    {
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.RegisterAttached("IsPressed", typeof(bool), typeof(TreeViewStateHelper), new PropertyMetadata(false));

        #region IsMouseOverItem

        /// <summary>
        /// Shared by all trees; it stays null when the element under the pointer has no
        /// TreeViewItem ancestor.
        /// </summary>
        private static TreeViewItem _currentItem = null;

        public static void SetIsPressed(UIElement element, bool value)
        {
            element.SetValue(IsPressedProperty, value);
        }

        public static bool GetIsPressed(UIElement element)
        {
            return (bool)element.GetValue(IsPressedProperty);
        }
        private static readonly DependencyPropertyKey IsMouseDirectlyOverItemKey =
            DependencyProperty.RegisterAttachedReadOnly("IsMouseDirectlyOverItem", typeof(bool), typeof(TreeViewStateHelper),
                new FrameworkPropertyMetadata(null, new CoerceValueCallback(CalculateIsMouseDirectlyOverItem)));

        public static readonly DependencyProperty IsMouseDirectlyOverItemProperty = IsMouseDirectlyOverItemKey.DependencyProperty;

        public static bool GetIsMouseDirectlyOverItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMouseDirectlyOverItemProperty);
        }

        /// <summary>
        /// The incoming value is ignored, so the result depends only on whether this item is
        /// _currentItem at the moment of invalidation.
        /// </summary>
        private static object CalculateIsMouseDirectlyOverItem(DependencyObject item, object value)
        {
            if (item == _currentItem)
            {
                return true;
            }

            return false;
        }

        #endregion

        private static readonly RoutedEvent UpdateOverItemEvent =
            EventManager.RegisterRoutedEvent("UpdateOverItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewStateHelper));


        static TreeViewStateHelper()
        {
            //Mouse over handlers
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseEnterEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseLeaveEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UpdateOverItemEvent, new RoutedEventHandler(OnUpdateOverItem));
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Down), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Up), true);
        }

        /// <summary>
        /// MouseLeftButtonDown bubbles through every ancestor TreeViewItem, but only the item the
        /// pointer is directly over becomes pressed.
        /// </summary>
        private static void Down(object sender, MouseButtonEventArgs args)
        {
            if (GetIsMouseDirectlyOverItem(sender as TreeViewItem))
            {
                SetIsPressed(sender as TreeViewItem, true);
            }
        }

        /// <summary>
        /// Release clears the flag on each TreeViewItem the bubbling event passes, wherever the
        /// press started.
        /// </summary>
        private static void Up(object sender, MouseButtonEventArgs args)
        {
            SetIsPressed(sender as TreeViewItem, false);
        }

        private static void OnUpdateOverItem(object sender, RoutedEventArgs args)
        {
            _currentItem = sender as TreeViewItem;
            _currentItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
            args.Handled = true;
        }

        private static void OnMouseTransition(object sender, MouseEventArgs args)
        {
            lock (IsMouseDirectlyOverItemProperty)
            {
                if (_currentItem != null)
                {
                    // The field is cleared before invalidating so that the coerce callback no
                    // longer matches the old item and returns false for it.
                    var treeViewItem = _currentItem;
                    _currentItem = null;
                    treeViewItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
                }

                var directlyOverItem = Mouse.DirectlyOver;
                if (directlyOverItem != null)
                {
                    var argsLocal = new RoutedEventArgs(UpdateOverItemEvent);
                    directlyOverItem.RaiseEvent(argsLocal);
                }
            }
        }
    }
}
