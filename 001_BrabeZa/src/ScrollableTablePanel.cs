/*
 * A transparent panel that holds a one-column table and scrolls it by moving the table's Top
 * inside a clipping panel. A custom scrollbar drives the scrolling, and its Value counts rows.
 * Rows added through AddControl also get mouse-enter and focus hooks. Hovering then focuses the
 * row at the scroll position, and focusing a row scrolls it into a 14-row window. The scrollbar's
 * Maximum follows the row count, and the scrollbar is shown only while the table is taller than
 * the panel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace BrabeZa
{
    public partial class ScrollableTablePanel : GenericPanel
    {
        readonly List<ConnectButton> _buttonsCache = new List<ConnectButton>();

        // ScrollControls property 

        public TableLayoutControlCollection ScrollControls
        {
            // Controls added directly through this collection get no row style and no mouse-enter
            // or focus hooks; AddControl provides those.
            get { return tableLayoutPanel1.Controls; }
        }

        public ScrollableTablePanel()
        {
                InitializeComponent();

                tableLayoutPanel1.ControlAdded += tableLayoutPanel1_ControlAdded;
                // The same handler also runs on removal, so Maximum is recomputed from the current
                // count whether rows are added or removed.
                tableLayoutPanel1.ControlRemoved += tableLayoutPanel1_ControlAdded;
                this.MouseWheel += ScrollableTablePanel_MouseWheel;
        }

        /// <summary>
        /// makes the panel transparent to the content behind it
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;  // Turn on WS_EX_TRANSPARENT
                return cp;
            }
        }

        // AddControl method 

        public void AddControl(Control c)
        {
            tableLayoutPanel1.RowCount++;
            // Each control gets its own auto-sized row, so the row takes that control's height.
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel1.Controls.Add(c);
            c.MouseEnter += CustomScrollbar1_MouseEnter;
            c.GotFocus += Control_GotFocus;
        }

        // RemoveAll method

        public void RemoveAll()
        {
            tableLayoutPanel1.Controls.Clear(); 
            tableLayoutPanel1.RowCount = 0;
            tableLayoutPanel1.RowStyles.Clear();
            // Resetting Top and Value makes new content start unscrolled.
            tableLayoutPanel1.Top = 0;
            customScrollbar1.Value = 0;
        }

        void ScrollableTablePanel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel event moves one row, whatever the size of Delta. Scrolling down gives a
            // negative Delta, which raises Value by 1.
            customScrollbar1.AdjustValue(e.Delta < 0 ? 1 : -1);
        }

        private void tableLayoutPanel1_ControlAdded(object sender, ControlEventArgs e)
        {
            customScrollbar1.Maximum = tableLayoutPanel1.Controls.Count - 1;
        }

        private void customScrollbar1_Scroll(object sender, EventArgs e)
        {
            int index = customScrollbar1.Value;
            // Row height is estimated as table height divided by row count, so scrolling assumes
            // equal rows. For example, a height of 700 with 14 rows gives 50, and Value 3 then
            // sets Top to -150.
            int itemheight = tableLayoutPanel1.Controls.Count > 0 ? tableLayoutPanel1.Height / tableLayoutPanel1.Controls.Count : 0;
            tableLayoutPanel1.Top = (-index) * itemheight;
        }

        private void ScrollableTablePanel_Load(object sender, EventArgs e)
        {
            tableLayoutPanel1.Top = 0;
        }

        private void Control_GotFocus(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            int m_index = tableLayoutPanel1.Controls.IndexOf(c);

            // Keeps the focused row inside the 14-row window that starts at Value. For example,
            // with Value 0 and index 20, the new Value is 7, which shows rows 7 to 20.
            if (m_index < customScrollbar1.Value) { customScrollbar1.SetValueExternal(m_index); return; }
            if (m_index >= customScrollbar1.Value + 14) { customScrollbar1.SetValueExternal(m_index - 13); }
        }

        private void CustomScrollbar1_MouseEnter(object sender, EventArgs e)
        {
            if (tableLayoutPanel1.Controls.Count == 0) return;

            // Focus is taken only when no row already has it, so hovering does not pull focus away
            // from the user's current row.
            bool focus_is_already_present = tableLayoutPanel1.Controls.Cast<Control>().Any(c => c.Focused);
            if (focus_is_already_present) return;

            int index = customScrollbar1.Value;
            // Focuses the row at the scroll position, which is the topmost visible row.
            tableLayoutPanel1.Controls[index].Focus();
        }

        private void tableLayoutPanel1_Resize(object sender, EventArgs e)
        {
            // The scrollbar appears only when the content overflows the panel's height.
            customScrollbar1.Visible = (tableLayoutPanel1.Height > this.Height);
        }

        private class TransparentPanel : Panel
        {
            public TransparentPanel()
            {

                // Double buffering reduces flicker while the table is moved during scrolling.
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                DoubleBuffered = true;
                UpdateStyles();

                BackColor = Color.Transparent;
            }
        }
        public class MyTableLayoutPanel : TableLayoutPanel
        {
            public MyTableLayoutPanel()
            {
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                DoubleBuffered = true;
                UpdateStyles();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Only the background is painted here; child controls still paint themselves.
                base.OnPaintBackground(e);
            }
        }
    }

}
