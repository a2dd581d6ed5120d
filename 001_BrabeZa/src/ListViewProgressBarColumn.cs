/*
 * Draws each cell of one list view column either as a progress bar or as a centered label, chosen
 * by the first character of the sub-item text. The owning CustomListView calls Draw for every cell
 * of this column. Draw reads the mode letter, parses any number after it and hands it to
 * DrawProgressBar or DrawLabelBar. The bar is a rounded capsule built by DrawBody and DrawBorder:
 * once in gray for the track, then once in green, inset by one pixel, for the fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrabeZa {
	/// <summary>
	/// ListView subitem processor for drawing progress bar.
	/// </summary>
	public class ListViewProgressBarColumn : ListViewColumn {

		#region Public members
		// Same modes of progress bar subitem - taken from web xml attributes description.
		public const string	WaitPrefix = "w";
		/// <summary>
		/// Draw reads as many leading characters as ProgressPrefix has, so every prefix must have
		/// that same length, one character.
		/// </summary>
		public const string	ProgressPrefix = "p";
		public const string	ValuePrefix = "v";
		public const string	CancelPrefix = "c";
		public const string	FailPrefix = "f";
		private const string WaitModeText = "waiting";
		private const string CancelModeText = "canceled";
		private const string FailModeText = "failed";

		/// <summary>
		/// Value at which the bar is full, so progress numbers act as percentages.
		/// </summary>
		public const int	ProgressMaxValue = 100;

		/// <summary>
		/// measureUnits is appended directly after the number in value labels, and isValueDouble
		/// switches value parsing from int to double with one decimal shown.
		/// </summary>
		public ListViewProgressBarColumn(int columnIndex, string measureUnits, bool isValueDouble = false)
			: base(columnIndex) {
			_measureUnits = measureUnits;
			_isValueDouble = isValueDouble;
		}

		#region Public properties
		// True - column cannot be resized by listview.
		public bool FixedWidth { get; set; }
		public bool DrawIfEmpty { get; set; } // True - will draw even if sub-items text is empty.
		#endregion
		#endregion

		#region Core functionality
		protected virtual void OnColumnWidthChanging(
			object sender,
			ColumnWidthChangingEventArgs e) {
			// Only this column's width changes are cancelled, and the new width is pinned to the
			// current one.
			if (e.ColumnIndex != ColumnIndex) {
				return;
			}

			e.Cancel = true; // Prevent resizing.
			e.NewWidth = ListView.Columns[e.ColumnIndex].Width;
		}
		#endregion

		#region Paint support
		/// <summary>
		/// Draw text and progress bar.
		/// </summary>
		/// <param name="e">Draw event arguments.</param>
		public override void Draw(DrawListViewSubItemEventArgs e) {
			// Null or empty text draws nothing. For example, "w" draws "waiting" in light gray,
			// "c" draws "canceled" in light gray, "f" draws "failed" in red, and an unknown letter
			// draws nothing.
			if (string.IsNullOrEmpty(e.Item.SubItems[ColumnIndex].Text)) {
				return; // Nothing to draw.
			}

			Graphics g = e.Graphics;
			g.InterpolationMode = InterpolationMode.NearestNeighbor;

			string prefix = e.Item.SubItems[ColumnIndex].Text.Substring(0, ProgressPrefix.Length);
			switch (prefix) {
				case WaitPrefix:
					DrawLabelBar(g, e, WaitModeText, _labelWaitBrush);
					break;
				case ProgressPrefix: {
						// The rest of the text must parse as an int with AppUtils.NumberFormat:
						// "p45" draws a bar 45% full. The value is passed on as given.
						var progress = int.Parse(e.Item.SubItems[ColumnIndex].Text.Substring(ProgressPrefix.Length),
							AppUtils.NumberFormat);
						DrawProgressBar(g, e, progress);
					}
					break;
				case ValuePrefix:
					// A bare "v" draws nothing. With units "ms", "v12.5" and isValueDouble draw
					// "12.5ms", while without it the rest must be an integer, so "v12" draws
					// "12ms".
					if (e.Item.SubItems[ColumnIndex].Text.Length > ValuePrefix.Length) {
						if (_isValueDouble) {
							var value = double.Parse(e.Item.SubItems[ColumnIndex].Text.Substring(ValuePrefix.Length), AppUtils.NumberFormat);
							DrawLabelBar(g, e, string.Format(AppUtils.NumberFormat, "{0:0.0}{1}", value, _measureUnits), _labelValueBrush);
						} else {
							var value = int.Parse(e.Item.SubItems[ColumnIndex].Text.Substring(ValuePrefix.Length), AppUtils.NumberFormat);
							DrawLabelBar(g, e, string.Format(AppUtils.NumberFormat, "{0}{1}", value, _measureUnits), _labelValueBrush);
						}
					}
					break;
				case CancelPrefix:
					DrawLabelBar(g, e, CancelModeText, _labelWaitBrush);
					break;
				case FailPrefix:
					DrawLabelBar(g, e, FailModeText, Brushes.Red);
					break;
			}
		}
		#endregion

		#region Private helpers
		private static void DrawProgressBar(Graphics g, DrawListViewSubItemEventArgs e, int value) {
			const int height = 8;

			// The bar is 8 pixels high and centered vertically, and the same margin is used at the
			// sides. For a 100x20 cell: sideMargin = round(12 / 2) = 6, barMaxWidth = 88, and the
			// track starts 6 pixels in from the left and top.
			var sideMargin = (float)Math.Round((e.Bounds.Height - height) / 2d);
			var barMaxWidth = e.Bounds.Width - sideMargin * 2;
			var left = e.Bounds.Left + sideMargin;
			var top = e.Bounds.Top + sideMargin;

			// Draw background.
			if (barMaxWidth > 0) {
				DrawBackShape(g, left, top, barMaxWidth, height);
			}

			// Draw foreground.
			var barWidth = (float)Math.Round((barMaxWidth - 2) * value / (float)ProgressMaxValue);
			if (barWidth > 0) {
				DrawBarShape(g, left + 1, top + 1, barWidth, height - 2);
			}
		}

		private void DrawLabelBar(Graphics g, DrawListViewSubItemEventArgs e, string value, Brush brush) {
			// Centered the same way as the header caption, with the cell width as the wrapping
			// limit.
			var valueSize = g.MeasureString(value, _labelFont, e.Bounds.Width);
			var x = (e.Bounds.Width - valueSize.Width) / 2;
			var y = (e.Bounds.Height - valueSize.Height) / 2;

			var left = e.Bounds.Left + x;
			var top = e.Bounds.Top + y;
			g.DrawString(value, _labelFont, brush, left, top);
		}

		/// <summary>
		/// Gray track colors, top to bottom, for the body gradient and the border.
		/// </summary>
		private static void DrawBackShape(Graphics g, float left, float top, float width, float height) {
			var background = Color.FromArgb(188, 188, 188);
			var backgroundFill = Color.FromArgb(245, 245, 245);
			var border = Color.FromArgb(149, 149, 149);
			var borderFill = Color.FromArgb(204, 204, 204);

			DrawBody(g, left, top, width, height, background, backgroundFill);
			DrawBorder(g, left, top, width, height, border, borderFill);
		}

		/// <summary>
		/// Green fill colors, in the same order as DrawBackShape.
		/// </summary>
		private static void DrawBarShape(Graphics g, float left, float top, float width, float height) {
			var background = Color.FromArgb(215, 255, 120);
			var backgroundFill = Color.FromArgb(131, 186, 40);
			var border = Color.FromArgb(96, 175, 22);
			var borderFill = Color.FromArgb(78, 164, 1);

			DrawBody(g, left, top, width, height, background, backgroundFill);
			DrawBorder(g, left, top, width, height, border, borderFill);
		}

		private static void DrawBorder(Graphics g, float left, float top, float width, float height, Color topColor, Color bottomColor) {
			// Draw progress bar border as four arcs and two lines
			var distance = (float)Math.Round(height / 2);
			var diameter = height; 
			var widthWithoutArc = width - diameter;

			Pen pen1 = new Pen(topColor, 1);
			Pen pen2 = new Pen(bottomColor, 1);

			// GDI+ angles run clockwise from the positive x axis, so 270 is the top. The upper
			// quarters, left (270 back to 180) and right (270 to 360), use the top color, and the
			// lower quarters use the bottom color.
			g.DrawArc(pen1, left, top, diameter, diameter, 270, -90);
			g.DrawArc(pen2, left, top, diameter, diameter, 180, -90);
			g.DrawArc(pen1, left + widthWithoutArc, top, diameter, diameter, 270, 90);
			g.DrawArc(pen2, left + widthWithoutArc, top, diameter, diameter, 0, 90);
			// The straight top and bottom edges join the arcs, the top one in the top color and
			// the bottom one in the bottom color.
			g.DrawLine(pen1, left + distance, top, left + width - distance, top);
			g.DrawLine(pen2, left + distance, top + height, left + width - distance, top + height);
		}

		private static void DrawBody(Graphics g, float left, float top, float width, float height, Color topColor, Color bottomColor) {
			// Draw progress bar as two arcs joined by a line
			var distance = (float)Math.Round(height / 2);
			var diameter = height; 
			var widthWithoutArc = width - diameter;

			// The gradient runs vertically from the top color to the bottom color over the
			// capsule's bounds.
			var brush = new LinearGradientBrush(new RectangleF(left, top, width, height), topColor, bottomColor, LinearGradientMode.Vertical);

			GraphicsPath path = new GraphicsPath();
			// The left half-circle runs from the bottom (90) through the left side to the top, the
			// line runs along the top, and the right half-circle runs from the top (270) around to
			// the bottom. CloseFigure adds the bottom edge.
			path.AddArc(left, top, diameter, diameter, 90, 180);
			path.AddLine(left + distance, top, left + width - distance, top);
			path.AddArc(left + widthWithoutArc, top, diameter, diameter, 270, 180);
			path.CloseFigure();

			g.FillPath(brush, path);
		}
		#endregion


		#region Implementation
		private readonly bool _isValueDouble;
		private readonly string _measureUnits;

		/// <summary>
		/// Shared by all labels; value labels use the darker gray brush, and "waiting" and
		/// "canceled" use the lighter one.
		/// </summary>
		private readonly Font _labelFont = MainForm.Font11Bold;
		private readonly Brush _labelValueBrush = new SolidBrush(Color.FromArgb(255, 112, 112, 112));
		private readonly Brush _labelWaitBrush = new SolidBrush(Color.FromArgb(255, 192, 192, 192));
		#endregion
	}
}
