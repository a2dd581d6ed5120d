/*
 * Draws the Connect button column as an image-based button. An image is chosen from the item's
 * enabled flag, the ListView's Tag and the mouse state, then stretched across the cell. The word
 * "connect" is centred on top in blue, lighter when the button is disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// Represents the Connect button column for a ListView.
    /// </summary>
    public class ListViewConnectButtonColumn : ListViewButtonColumn
    {
        private const string CaptionText = "connect";

        private readonly Font _labelFont = MainForm.Font10Bold;
        private readonly SolidBrush _captionDisabledBrush = new SolidBrush(Color.FromArgb(99, 221, 252));
        private readonly SolidBrush _captionNormalBrush = new SolidBrush(Color.FromArgb(2, 156, 199));

        public ListViewConnectButtonColumn(int columnIndex)
            : base(columnIndex)
        {
        }

        public override void Draw(DrawListViewSubItemEventArgs e)
        {
            // Mouse position and buttons are read live at the moment the cell is painted.
            Point pt = e.Item.ListView.PointToClient(Control.MousePosition);
            bool enabled = ((ClusterListViewItem)e.Item).ConnectEnabled;
            bool hot = e.SubItem.Bounds.Contains(pt) && Control.MouseButtons == MouseButtons.None;
            // A Point in the ListView's Tag is read as where the left button went down, so the
            // cell only looks pressed if the press started inside it.
            bool pressed = Control.MouseButtons == MouseButtons.Left && e.Item.ListView.Tag is Point && e.SubItem.Bounds.Contains((Point)e.Item.ListView.Tag);

            SolidBrush captionBrush = enabled ? _captionNormalBrush : _captionDisabledBrush;

            Image img;
            if (!enabled)
            {
                img = Resource.ConnectButtonD;
            }
            else if (e.Item.ListView.Tag is bool && (bool)e.Item.ListView.Tag)
            {
                // A true bool in the Tag forces the normal image for every enabled cell,
                // overriding hover and press.
                img = Resource.ConnectButtonN;
            }
            else if (hot)
            {
                // Hover and press cannot both hold: hot needs no button down and pressed needs the
                // left one.
                img = Resource.ConnectButtonH;
            }
            else if (pressed) 
            {
                img = Resource.ConnectButtonP;
            }
            else
            {
                img = Resource.ConnectButtonN;
            }

            int l = e.Bounds.Left;
            int w = e.Bounds.Width;
            // Stretched to the full cell width but kept at the image's own height, centred
            // vertically: a 40-pixel row with a 30-pixel image gives Top + 5.
            int t = e.Bounds.Top + (int)Math.Round((e.Bounds.Height - img.Height)/2d);
            int h = img.Height;
            e.Graphics.DrawImage(img, l, t, w, h);
            DrawButtonCaption(e, captionBrush);
        }

        /// <summary>
        /// Centres the caption in the cell both horizontally and vertically, using its measured
        /// size.
        /// </summary>
        private void DrawButtonCaption(DrawListViewSubItemEventArgs e, SolidBrush captionBrush)
        {
            Graphics g = e.Graphics;
            SizeF valueSize = g.MeasureString(CaptionText, _labelFont, e.Bounds.Width);
            float left = (e.Bounds.Width - valueSize.Width) / 2;
            float top = (e.Bounds.Height - valueSize.Height) / 2;
            float left1 = e.Bounds.Left + left;
            float top1 = e.Bounds.Top + top;
            g.DrawString(CaptionText, _labelFont, captionBrush, left1, top1);
        }
    }
}
