using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BrabeZa
{
    /// <summary>
    /// Represents a Button column for a ListView.
    /// </summary>
    public class ListViewButtonColumn : ListViewColumn
    {
        public ListViewButtonColumn(int columnIndex) : base(columnIndex)
        {
        }

        /// <summary>
        /// Returns or assigns a value that indicates whether the column will have a fixed width.
        /// </summary>
        public bool FixedWidth { get; set; }
        public bool DrawIfEmpty { get; set; }

        /// <summary>
        /// Draws the content of the column.
        /// </summary>
        /// <param name="e">An instance of DrawListViewSubItemEventArgs containing the SubItem to be drawn.</param>
        public override void Draw(DrawListViewSubItemEventArgs e)
        {
            // Empty sub-items draw nothing unless DrawIfEmpty is set.
            if (!DrawIfEmpty && string.IsNullOrEmpty(e.SubItem.Text))
                return;
            // Hover and press come from the live mouse state, so the cell must be redrawn as the
            // mouse moves for them to update.
            Point pt = e.Item.ListView.PointToClient(Control.MousePosition);
            bool enabled = ((ClusterListViewItem)e.Item).ConnectEnabled;
            bool hot = e.SubItem.Bounds.Contains(pt) && Control.MouseButtons == MouseButtons.None;
            // Pressed requires the ListView's Tag to hold the point where the left button went
            // down, and that point must lie inside this cell.
            bool pressed = Control.MouseButtons == MouseButtons.Left && e.Item.ListView.Tag is Point && e.SubItem.Bounds.Contains((Point)e.Item.ListView.Tag);

            PushButtonState state;

            bool focus;
            if (!enabled)
            {
                state = PushButtonState.Disabled;
                focus = false;
            }
            else if (e.Item.ListView.Tag is bool && (bool)e.Item.ListView.Tag)
            {
                state = PushButtonState.Normal;
                focus = false;
            }
            else if (hot)
            {
                state = PushButtonState.Hot;
                focus = true;
            }
            else if (pressed)
            {
                state = PushButtonState.Pressed;
                focus = true;
            }
            else
            {
                state = PushButtonState.Normal;
                focus = false;
            }


            ButtonRenderer.DrawButton(e.Graphics, e.Bounds, e.SubItem.Text, Font, focus, state);


        }
    }
}
