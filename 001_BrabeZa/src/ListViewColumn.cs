using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// Defines some base features for each ListView column type.
    /// </summary>
    public abstract class ListViewColumn
    {

        protected ListViewColumn(int columnIndex)
        {
            // Negative indices are rejected. The upper bound is not checked here.
            if (columnIndex < 0)
                throw new ArgumentException(null, "columnIndex");

            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Returns the index of the column.
        /// </summary>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Returns the font associated to the ListView.
        /// </summary>
        public virtual Font Font
        {
            get 
            {
                // Null until a ListView is assigned.
                if(ListView!=null)
                {
                    return ListView.Font;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns or assigns the ListView associated to the column.
        /// </summary>
        public ListView ListView { get; set; }

        /// <summary>
        /// Draws the content of the column.
        /// </summary>
        /// <param name="e">An instance of DrawListViewSubItemEventArgs containing the SubItem to be drawn.</param>
        public abstract void Draw(DrawListViewSubItemEventArgs e);

        /// <summary>
        /// Occurs when the column is clicked.
        /// </summary>
        public event EventHandler<ListViewColumnMouseEventArgs> Click;

        /// <summary>
        /// Only raises Click; the caller decides which column and sub-item received the mouse
        /// click.
        /// </summary>
        public virtual void MouseClick(MouseEventArgs e, ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if (Click != null)
            {
                Click(this, new ListViewColumnMouseEventArgs(e, item, subItem));
            }
        }

        /// <summary>
        /// Repaints only the sub-item's bounds and does nothing while no ListView is assigned.
        /// </summary>
        public virtual void Invalidate(ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if(ListView!=null)
            {
                ListView.Invalidate(subItem.Bounds);
            }
        }
    }
}
