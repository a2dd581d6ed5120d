/*
 * Owner-drawn details list view that paints its own column headers with a tiled background and a
 * sort triangle. It hands sub-item drawing and left clicks to ListViewColumn objects registered
 * per column index, and it can stop the user from resizing columns. Columns are registered with
 * AddColumn. The drawing and mouse handlers then find them by index through GetColumn, or by
 * hit-testing through GetColumnAt, and cells with no registered column fall back to default
 * drawing. Column-size locking acts in three places that all read LockColumnSize: the list view's
 * own WM_NOTIFY handling, the Ctrl+Add key, and a HeaderControl that subclasses the native header
 * window once the control exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrabeZa {
	/// <summary>
	/// CustomListView provides option for locking column size and also custom state column header appearance.
	/// </summary>
	public class CustomListView : ListView {
		#region Public properties
		/// <summary>
		/// Read each time a relevant message or key arrives rather than cached, so toggling it
		/// takes effect at once for header drags, header cursor and double-clicks, and the Ctrl+Add
		/// shortcut.
		/// </summary>
		[Description("Prevent sizing of column headers.")]
		[Category("Behavior")]
		public bool LockColumnSize {
			get { return _lockColumnSize; }
			set { _lockColumnSize = value; }
		}

		/// <summary>
		/// Live view of the registered columns in dictionary enumeration order, which is not
		/// guaranteed to follow column index.
		/// </summary>
		public IEnumerable<ListViewColumn> ColumnsList {
			get { return _columns.Values; }
		}
		#endregion

		#region Private implementation
		/// <summary>
		/// Sort-triangle geometry in pixels; the half width uses integer division, so a width of 5
		/// gives 2.
		/// </summary>
		private const int			TriangleRightMargin = 7;
		private const int			TriangleWidth = 5;
		private const int			TriangleHalfWidth = TriangleWidth / 2;
		/// <summary>
		/// Created once per list view and reused for every header paint; the text brush also fills
		/// the sort triangle.
		/// </summary>
		private readonly Font		_headerFont = MainForm.Font9BoldUnderline;
		private readonly Pen		_headerBorderPen = new Pen(Color.FromArgb(207, 207, 207), 1);
		private readonly SolidBrush _headerTextBrush = new SolidBrush(Color.FromArgb(96, 96, 96));

		/// <summary>
		/// The last cell hovered inside a registered column, kept so ListView_MouseMove can repaint
		/// it when the pointer moves to another cell.
		/// </summary>
		private ListViewItem			_prevItem;
		private ListViewItem.ListViewSubItem _prevSubitem;
		/// <summary>
		/// Keyed by column index: the sub-item at position c maps to key c, and position 0 is the
		/// item's own text.
		/// </summary>
		private readonly Dictionary<int, ListViewColumn> _columns = new Dictionary<int, ListViewColumn>();
		/// <summary>
		/// Needs this control's window handle, so it is created in OnCreateControl rather than in a
		/// constructor.
		/// </summary>
		private HeaderControl			_hdrCtrl;
		private bool					_lockColumnSize;
		private IContainer				components;

		/// <summary>
		/// Initializes a ListView instance.
		/// </summary>
		public CustomListView() {
			// OwnerDraw must be on for the three Draw events to fire, and Details view is what
			// shows the column headers and sub-items.
			InitializeComponent();

			View = View.Details;
			OwnerDraw = true;
			DrawItem += ListView_DrawItem;
			DrawSubItem += ListView_DrawSubItem;
			DrawColumnHeader += ListView_DrawColumnHeader;
			MouseDown += ListView_MouseDown;
			MouseUp += ListView_MouseUp;
			MouseMove += ListView_MouseMove;
		}

		/// <summary>
		/// Designer overload: registers with the container first, then repeats the parameterless
		/// constructor's setup.
		/// </summary>
		public CustomListView(IContainer container) {
			container.Add(this);

			InitializeComponent();

			View = View.Details;
			OwnerDraw = true;
			DrawItem += ListView_DrawItem;
			DrawSubItem += ListView_DrawSubItem;
			DrawColumnHeader += ListView_DrawColumnHeader;
			MouseDown += ListView_MouseDown;
			MouseUp += ListView_MouseUp;
			MouseMove += ListView_MouseMove;
		}

		/// <summary>
		/// Links the column back to this list view, which ListView_MouseDown reaches through
		/// column.ListView; a second column with the same ColumnIndex replaces the first.
		/// </summary>
		public void AddColumn(ListViewColumn column) {
			if (column == null) throw new ArgumentNullException("column");
			column.ListView = this;
			_columns[column.ColumnIndex] = column;
		}

		/// <summary>
		/// Find the column of the sub-item under the given coordinates.
		/// </summary>
		/// <param name="x">Cursor x coordinate.</param>
		/// <param name="y">Cursor y coordinate.</param>
		/// <returns>Column or null if not found.</returns>
		private ListViewColumn GetColumnAt(int x, int y, out ListViewItem item, out ListViewItem.ListViewSubItem subItem) {
			subItem = null;
			// Linear scan of every item on each call, and this runs on every mouse move; the first
			// item whose bounds contain the point wins.
			item = Items.Cast<ListViewItem>().FirstOrDefault(i => i.Bounds.Contains(x, y));
			if (item == null) return null;

			subItem = item.GetSubItemAt(x, y);
			if (subItem == null) return null;

			// A sub-item's position in SubItems is its column index; an unregistered index makes
			// GetColumn return null.
			for (int c = 0; c < item.SubItems.Count; c++) {
				if (item.SubItems[c] == subItem) {
					return GetColumn(c);
				}
			}

			return null;
		}

		private ListViewColumn GetColumn(int index) {
			ListViewColumn c;
			if (!_columns.TryGetValue(index, out c)) {
				return null;
			}

			return c;
		}

		private void DrawBackground(DrawListViewColumnHeaderEventArgs e) {
			// Expects ListViewItemSorter to be a ClusterListViewItemComparer. Its sort column gets
			// the highlighted tile and a triangle drawn with upDirection set to Descending, so a
			// descending sort shows an upward triangle.
			var sorter = ((ClusterListViewItemComparer)ListViewItemSorter);
			var image = (sorter.ColumnIndex == e.ColumnIndex) ? Resource.ColumnHeaderSpanP : Resource.ColumnHeaderSpanN;
			var brush = new TextureBrush(image, WrapMode.Tile);
			var g = e.Graphics;
			// The fill is inset by 1 pixel on each side so the 1-pixel gray border drawn over the
			// full bounds stays visible.
			g.FillRectangle(brush, e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Width - 2, e.Bounds.Height - 2);
			g.DrawRectangle(_headerBorderPen, e.Bounds);

			// Redrawing triangle
			if (sorter.ColumnIndex == e.ColumnIndex) {
                // Draw triangle
                DrawTriangle(e, sorter.Descending);
			}
		}

		private void DrawButtonCaption(DrawListViewColumnHeaderEventArgs e) {
			string value = Columns[e.ColumnIndex].Text;
			Graphics g = e.Graphics;
			// Measuring with the header width as the limit lets a long caption wrap. For a
			// 100-pixel header and 40-pixel-wide text, x = 30, so the text starts 30 pixels in.
			SizeF sizef = g.MeasureString(value, _headerFont, e.Bounds.Width);
			var x = (e.Bounds.Width - sizef.Width) / 2;
			var y = (e.Bounds.Height - sizef.Height) / 2;

			var left = e.Bounds.Left + x;
			var top = e.Bounds.Top + y;
			g.DrawString(value, _headerFont, _headerTextBrush, left, top);
		}

		/// <summary>
		/// Draw triangle for column header.
		/// </summary>
		/// <param name="e">Column data.</param>
		/// <param name="upDirection">Up or down.</param>
		private void DrawTriangle(DrawListViewColumnHeaderEventArgs e, bool upDirection) {
			Graphics g = e.Graphics;
			g.InterpolationMode = InterpolationMode.NearestNeighbor;

			// For bounds Left 0, Top 0, Width 100, Height 21: right = 100 - 7 - 5 = 88, y = (21 -
			// 5) / 2 = 8, endx = 93, endy = 13, middle = 90.
			int right = e.Bounds.Left + e.Bounds.Width - TriangleRightMargin - TriangleWidth;
			int y = e.Bounds.Top + (e.Bounds.Height - TriangleWidth) / 2;
			int endx = right + TriangleWidth;
			int endy = y + TriangleWidth;
			int middle = right + TriangleHalfWidth;

			Point[] points = new Point[3];

			// Up gives (87,13), (90,7), (93,13), one pixel wider at the left and taller at the
			// top; down gives (88,8), (93,8), (90,13).
			if (upDirection) {
				points[0] = new Point(right - 1, endy);
				points[1] = new Point(middle, y - 1);
				points[2] = new Point(endx, endy);
			} else {
				points[0] = new Point(right, y);
				points[1] = new Point(endx, y);
				points[2] = new Point(middle, endy);
			}

			g.FillPolygon(_headerTextBrush, points);
		}
		#endregion

		#region Event handlers
		protected override void OnCreateControl() {
			base.OnCreateControl();
			// The header window can only be queried once this list view's own window exists, which
			// is the case after base.OnCreateControl.
			_hdrCtrl = new HeaderControl(this);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// Ctrl plus the numeric keypad Add key is the list view shortcut that auto-sizes all
			// columns; it is swallowed only while sizes are locked.
			if (e.KeyValue == (int)Keys.Add &&
				e.Modifiers == Keys.Control &&
				_lockColumnSize) {
				e.Handled = true;
			} else {
				base.OnKeyDown(e);
			}
		}

		/// <summary>
		/// Windows receive message.
		/// </summary>
		/// <param name="message">Message.</param>
		protected override void WndProc(ref Message message) {
			bool callBase = true;

			switch (message.Msg) {
				//https://msdn.microsoft.com/en-us/library/windows/desktop/bb775507(v=vs.85).aspx
				case (int)NativeMethods.Wm.WM_NOTIFY: {
						// Header notifications reach the list view as WM_NOTIFY. Replying 1 to
						// HDN_BEGINTRACK, in both its Unicode and ANSI codes, makes the header
						// refuse a divider drag. The base handler is skipped so it cannot
						// overwrite that reply.
						var lp = (Nmhdr)message.GetLParam(typeof(Nmhdr));
						switch (lp.code) {
							case (int)NativeMethods.Hdn.HDN_BEGINTRACKW:
							case (int)NativeMethods.Hdn.HDN_BEGINTRACKA:
								if (_lockColumnSize) {
									message.Result = new IntPtr(1);
									callBase = false;
								}
								break;
						}
					}
					break;
			}

			if (callBase) base.WndProc(ref message);
		}

		protected virtual void ListView_MouseDown(object sender, MouseEventArgs e) {
			// Only the left button counts. Calling ListView_MouseUp first repaints the cell under
			// the cursor, and the press position is stored in the list view's Tag before the
			// column handles the click.
			if (e.Button != MouseButtons.Left) return;
			ListView_MouseUp(sender, e);

			ListViewItem item;
			ListViewItem.ListViewSubItem subitem;
			ListViewColumn column = GetColumnAt(e.X, e.Y, out item, out subitem);

			if (column != null) {
				column.Invalidate(item, subitem);
				column.ListView.Tag = e.Location;
				column.MouseClick(e, item, subitem);
			}
		}

		protected virtual void ListView_MouseUp(object sender, MouseEventArgs e) {
			ListViewItem item;
			ListViewItem.ListViewSubItem subitem;
			// Repaints the cell under the cursor if it belongs to a registered column, so the
			// column can redraw after a press ends.
			ListViewColumn column = GetColumnAt(e.X, e.Y, out item, out subitem);

			if (column != null) {
				column.Invalidate(item, subitem);
			}
        }

		protected virtual void ListView_MouseMove(object sender, MouseEventArgs e) {
			ListViewItem item;
			ListViewItem.ListViewSubItem subitem;
			ListViewColumn column = GetColumnAt(e.X, e.Y, out item, out subitem);

			if (column != null) {
				// Reference comparison, so the repaint happens only when the hovered cell changes.
				// The old cell is invalidated through the current column, not the one it belongs
				// to.
				if (_prevSubitem != subitem) {
                    // Invalidate subitem if it's changed.

                    // Invalidate previous subitem.
                    if (_prevItem != null && _prevSubitem != null) {
						column.Invalidate(_prevItem, _prevSubitem);
					}
					
                    // Invalidate current subitem.
                    column.Invalidate(item, subitem);

					_prevItem = item;
					_prevSubitem = subitem;
				}
			} else {
                // Invalidate current item if it's changed.
				if (item != null) {
					// Over an item but outside any registered column, the whole row is invalidated
					// on every move, and _prevItem and _prevSubitem stay unchanged.
					this.Invalidate(item.Bounds);
				}
			}
		}

		protected virtual void ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e) {
			// The background goes first so the caption and the triangle paint over it.
			DrawBackground(e);
			DrawButtonCaption(e);
		}

		protected virtual void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
			// Cells of unregistered columns use default ListView drawing; a registered column
			// draws its cells entirely by itself.
			ListViewColumn column = GetColumn(e.ColumnIndex);
            if (column == null) {
				e.DrawDefault = true;
				return;
			}

			column.Draw(e);
		}

		protected virtual void ListView_DrawItem(object sender, DrawListViewItemEventArgs e) {
            // Do nothing. Override if you need it.
        }
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}

	/// <summary>
	/// HeaderControl messages processor for preventing resizing of columns.
	/// </summary>
	class HeaderControl : NativeWindow {
		/// <summary>
		/// Only read for LockColumnSize, so locking follows the list view's current setting.
		/// </summary>
		private readonly CustomListView _parentListView;

		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, IntPtr lParam);

		public HeaderControl(CustomListView m) {
			_parentListView = m;

			// LVM_GETHEADER (0x1000 + 31) returns the list view's header window handle, and
			// AssignHandle subclasses it so the WndProc below sees its messages before the header
			// does.
			int LVM_FIRST = 0x1000;
			int LVM_GETHEADER = LVM_FIRST + 31;
			var handle = SendMessage(m.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
			AssignHandle(handle);
		}

		protected override void WndProc(ref Message message) {
			bool callBase = true;

			// While sizes are locked, WM_SETCURSOR is answered with 1 so no resize cursor appears
			// over the dividers. Every left double-click on the header is also swallowed, which
			// blocks double-click auto-sizing of a column.
			switch (message.Msg) {
				case 0x0020: //WM_SETCURSOR
				case 0x0203: //WM_LBUTTONDBLCLK
					if (_parentListView.LockColumnSize) {
						message.Result = new IntPtr(1);
						callBase = false;
					}
					break;
			}

			if (callBase) base.WndProc(ref message);
		}
	}
}
