/*
 * A Label that can draw a shadow under its own text. When EnableShadow is set, OnPaint keeps an
 * off-screen bitmap sized to the control and renders the plain Label output into it. It draws that
 * bitmap one pixel lower, then paints the normal text on top. Resizing replaces the bitmap, and
 * resizing or changing the text marks it for re-rendering on the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrabeZa
{
	public class CustomLabel : Label
	{
		/// <summary>
		/// Cached rendering of the label's base output. It is created on first paint or on resize
		/// and disposed in Dispose.
		/// </summary>
		private Bitmap _shadowBitmap;
		/// <summary>
		/// Set when the bitmap is new or the text changed, so that the next OnPaint re-renders it
		/// once and then clears the flag.
		/// </summary>
		private bool _repaintShadow;
		private IContainer components;

		public CustomLabel()
		{
			InitializeComponent();
			// UserPaint with double buffering sends all drawing through OnPaint, and
			// SupportsTransparentBackColor permits a transparent BackColor.
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
		}

		public Color ShadowColor { get; set; }
		public int ShadowOffset { get; set; }
		public bool EnableShadow { get; set; }

		protected override void OnPaint(PaintEventArgs pe)
		{
			var graphics = pe.Graphics;
            graphics.CompositingMode = CompositingMode.SourceOver;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.GammaCorrected;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

			if (EnableShadow)
			{
				// Covers the first paint before any resize has made a bitmap. A control with zero
				// width or height gets none, so no shadow is drawn.
				if (_shadowBitmap == null && Width > 0 && Height > 0)
				{
					_shadowBitmap = new Bitmap(Width, Height);
					_repaintShadow = true;
				}

				if (_repaintShadow)
				{
					PaintShadow();

					_repaintShadow = false;
				}

				// The copy is drawn at y = 1 before base.OnPaint, so the real text lands on top of
				// it.
				if (_shadowBitmap != null)
					graphics.DrawImageUnscaled(_shadowBitmap, 0, 1);
			}

			base.OnPaint(pe);
		}

		private void PaintShadow()
		{
			if (_shadowBitmap != null)
			{
				var graphics = Graphics.FromImage(_shadowBitmap);
				// Clears the previous rendering so that old text does not show through after a
				// text change.
				graphics.Clear(Color.Transparent);
                graphics.CompositingMode = CompositingMode.SourceOver;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.CompositingQuality = CompositingQuality.GammaCorrected;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				var pe = new PaintEventArgs(graphics, new Rectangle(0, 0, _shadowBitmap.Width, _shadowBitmap.Height));
				// Calls Label's own OnPaint, not this override, so there is no recursion and no
				// shadow of the shadow.
				base.OnPaint(pe);
			}
		}

		private void DrawText(PaintEventArgs pe)
		{
			var point = new Point(0, 0);
			var textParts = Text.Split(new[] { '|' });
			if(textParts.Length > 1)
			{
				var font1 = Font;
				var font2 = new Font(font1, FontStyle.Bold);

				var s1 = TextRenderer.MeasureText(textParts[0], font1);
				var s2 = TextRenderer.MeasureText(textParts[1], font2);

				var r1 = new Rectangle(point, s1);
				var r2 = new Rectangle(r1.Right, r1.Top, s2.Width, s2.Height);

				TextRenderer.DrawText(pe.Graphics, textParts[0], font1, r1, ForeColor);
				TextRenderer.DrawText(pe.Graphics, textParts[1], font2, r2, ForeColor);
			}
			else
			{
				TextRenderer.DrawText(pe.Graphics, Text, Font, point, ForeColor);
			}
		}

		private void CustomLabel_SizeChanged(object sender, EventArgs e)
		{
			if(Width > 0 && Height > 0)
			{
				// The old bitmap no longer matches the control's size, so it is disposed before it
				// is replaced.
				if (_shadowBitmap != null)
					_shadowBitmap.Dispose();
				_shadowBitmap = new Bitmap(Width, Height);
				_repaintShadow = true;
			}
		}

		private void CustomLabel_TextChanged(object sender, EventArgs e)
		{
			_repaintShadow = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			if (disposing && _shadowBitmap != null)
			{
				_shadowBitmap.Dispose();
				_shadowBitmap = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			SizeChanged += CustomLabel_SizeChanged;
			TextChanged += CustomLabel_TextChanged;
			ResumeLayout(false);
		}
	}
}
