/*
 * Draws the cluster-name cell of an owner-drawn ListView: the item's cluster icon near the left,
 * then the sub-item text in bold grey, both centred vertically in the row. OnColumnWidthChanging
 * can lock this column's width by cancelling resizes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// Represents the column for the Cluster Name
    /// </summary>
    public class ListViewClusterNameColumn : ListViewColumn
    {
        private readonly Font _labelFont = MainForm.Font11Bold;
        /// <summary>
        /// Grey brush used for the name text.
        /// </summary>
        private readonly Brush _labelValueBrush = new SolidBrush(Color.FromArgb(112, 112, 112));

        public ListViewClusterNameColumn(int columnIndex) : base(columnIndex)
        {
        }

        /// <summary>
        /// Returns or assigns a value that indicates whether the column will have a fixed width.
        /// </summary>
        public bool FixedWidth { get; set; }
        public bool DrawIfEmpty { get; set; }

        /// <summary>
        /// Ignores other columns; for this one it cancels the resize and reports the current width
        /// as the new width.
        /// </summary>
        protected virtual void OnColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            if (e.ColumnIndex != ColumnIndex)
            {
                return;
            }
            e.Cancel = true;
            e.NewWidth = ListView.Columns[e.ColumnIndex].Width;
        }


        /// <summary>
        /// Draws the content of the column.
        /// </summary>
        /// <param name="e">An instance of DrawListViewSubItemEventArgs containing the SubItem to be drawn.</param>
        public override void Draw(DrawListViewSubItemEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            // The value returned for the icon's right edge decides where the text starts.
            float imageRight = DrawImage(g, e);
            DrawLabelBar(g, e, imageRight, e.Item.SubItems[ColumnIndex].Text, _labelValueBrush);
        }

        private static float DrawImage(Graphics g, DrawListViewSubItemEventArgs e)
        {
            // Works on a padded copy, so the cluster's own icon is never drawn directly or
            // disposed here.
            var icon = GetTransformedIcon(((ClusterListViewItem)e.Item).Cluster.Icon);
            // Centres the 35-pixel padded icon in the row: a 45-pixel row gives a 5-pixel offset,
            // while a row under 35 pixels gives a negative offset that lets the icon overflow.
            float x = (e.Bounds.Height - icon.Height) / 2f;
            float imageLeft = e.Bounds.Left + 7;
            float imageTop = e.Bounds.Top + x;
            g.DrawImage(icon, imageLeft, imageTop);
            float imageRight = imageLeft + icon.Width;
            // The padded copy is created on each draw call, so it is disposed here once drawn.
            icon.Dispose();
            return imageRight;
        }

        /// <summary>
        /// Returns a new bitmap of the icon's width and a fixed height of 35 with the icon centred
        /// vertically; e.g. a 24-pixel icon is drawn 5.5 pixels down, and icons taller than 35 are
        /// cropped.
        /// </summary>
        private static Image GetTransformedIcon(Image icon)
        {
            int width = icon.Width;
            int height = icon.Height;
            var unchanged = new Bitmap(width, 35);
            using (var g = Graphics.FromImage(unchanged))
                g.DrawImage(icon, 0f, (35 - height) / 2f);
            return (Image) unchanged;
        }

        private void DrawLabelBar(Graphics g, DrawListViewSubItemEventArgs e, float imageRight, string value, Brush brush)
        {
            // Measured with the cell width as the layout width; the measured height is what
            // centres the text vertically.
            SizeF valueSize = g.MeasureString(value, _labelFont, e.Bounds.Width);
            float width = imageRight;
            float top = (e.Bounds.Height - valueSize.Height) / 2;
            float left = e.Bounds.Left + width;
            float top1 = e.Bounds.Top + top;
            g.DrawString(value, _labelFont, brush, left, top1);
        }
    }
}
