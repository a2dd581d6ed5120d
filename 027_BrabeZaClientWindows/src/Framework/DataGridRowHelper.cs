/*
 * Tracks the pressed and hovered state of DataGrid rows in attached properties that templates can
 * bind to. Mouse handlers registered once for the DataGridRow class drive these properties.
 * Pressing a row marks it pressed, keeps it in a static field shared by all grids, and writes its
 * bound item into PressedItem on the owning DataGrid. Releasing clears the kept row, and while a
 * row is held down, rows report no mouse-over.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Framework
{
    public static class DataGridRowHelper
    {
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.RegisterAttached("IsPressed", typeof(bool), typeof(DataGridRowHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.RegisterAttached("IsMouseOver", typeof(bool), typeof(DataGridRowHelper), new PropertyMetadata(false));

        /// <summary>
        /// The default is a fresh object, so the first real item written differs from it and fires
        /// the change callback; writing an item equal to the current one does not.
        /// </summary>
        public static readonly DependencyProperty PressedItemProperty =
            DependencyProperty.RegisterAttached("PressedItem", typeof(object), typeof(DataGridRowHelper), new PropertyMetadata(new object(), OnPressedItemChanged));

        public static bool _isPressedToAnyRow = false;
        public static DataGridRow _lastPressedRow = null;
        public static DataGrid _dataGrid = null;

        static DataGridRowHelper()
        {
            // handledEventsToo is true, so these handlers still run when the DataGrid has already
            // marked the mouse events as handled.
            EventManager.RegisterClassHandler(typeof(DataGridRow), UIElement.MouseEnterEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(DataGridRow), UIElement.MouseLeaveEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(DataGridRow), UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Down), true);
            EventManager.RegisterClassHandler(typeof(DataGridRow), UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Up), true);
        }

        #region Is Pressed

        public static void SetIsPressed(UIElement element, bool value)
        {
            element.SetValue(IsPressedProperty, value);
        }

        public static bool GetIsPressed(UIElement element)
        {
            return (bool)element.GetValue(IsPressedProperty);
        }

        #endregion

        #region IsMouseOver

        public static void SetIsMouseOver(UIElement element, bool value)
        {
            element.SetValue(IsMouseOverProperty, value);
        }

        public static bool GetIsMouseOver(UIElement element)
        {
            return (bool)element.GetValue(IsMouseOverProperty);
        }

        #endregion

        #region PressedItem

        private static void OnPressedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The DataGrid whose PressedItem changed most recently is remembered.
            _dataGrid = d as DataGrid;
        }

        public static void SetPressedItem(UIElement element, object value)
        {
            element.SetValue(PressedItemProperty, value);
        }

        public static object GetPressedItem(UIElement element)
        {
            return element.GetValue(PressedItemProperty);
        }

        #endregion

        #region Event Handlers
        private static void Down(object sender, MouseButtonEventArgs args)
        {
            // The assignment inside the call stores the row in the shared field before its
            // IsPressed is set to true.
            SetIsPressed(_lastPressedRow = sender as DataGridRow, true);
            // PressedItem of the row's own DataGrid receives the row's DataContext, which is the bound item.
            var dataGrid = ItemsControl.ItemsControlFromItemContainer(_lastPressedRow) as DataGrid;
            if (dataGrid != null)
                SetPressedItem(dataGrid, _lastPressedRow.DataContext);
        }

        private static void Up(object sender, MouseButtonEventArgs args)
        {
            // The row cleared here is the one that was pressed, not necessarily the row that
            // received the release.
            if (_lastPressedRow != null)
            {
                SetIsPressed(_lastPressedRow, false);
                _lastPressedRow = null;
            }
        }

        private static void OnMouseTransition(object sender, MouseEventArgs args)
        {
            var dataGridRow = sender as DataGridRow;
            // While a row is pressed, each row entered or left reports false, which suppresses
            // hover styling during a press; after release, the next transition mirrors the real
            // IsMouseOver.
            if (_lastPressedRow == null)
            {
                SetIsMouseOver(dataGridRow, dataGridRow.IsMouseOver);
            }
            else
            {
                SetIsMouseOver(dataGridRow, false);
            }
        }
        #endregion
    }
}
