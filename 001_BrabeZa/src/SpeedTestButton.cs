/*
 * Draws a button from bundled images for its normal, hovered, pressed and disabled states, which
 * the constructor assigns to the base ImageButton properties after InitializeComponent. The
 * clickable region is a rounded rectangle sized from ActiveImg, so that image must be set before
 * CreateRegion runs. Text is painted over the base drawing, centered horizontally.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrabeZa
{
    public class SpeedTestButton : ImageButton
    {
        private static readonly Brush ForeBrush = new SolidBrush(Color.FromArgb(0, 127, 128));
        private static readonly Brush DisabledForeBrush = new SolidBrush(Color.FromArgb(62, 127, 127));
        private System.ComponentModel.IContainer components;
        public SpeedTestButton()
        {
            InitializeComponent();
            ActiveImg = Resource.stb_normal;
            DisabledImage = Resource.stb_disabled;
            HoverImage = Resource.stb_hovered;
            PressedImage = Resource.stb_pressed;
            DisabledImageLayer2 = Resource.stb_disabledl2;
        }

        public Image DisabledImageLayer2 { get; set; }

        protected override Region CreateRegion()
        {
            // Region size comes from ActiveImg, not from the control Size of 310 by 32; 7 is the
            // corner argument.
            var shape = AppUtils.RoundedCornerRectangle(0, 0, ActiveImg.Width, ActiveImg.Height, 7);
            return new Region(shape);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus gained while the pointer is hovering is not passed to the base handler.
            if (!_hovered)
                base.OnGotFocus(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            Brush foreBrush = Enabled ? ForeBrush : DisabledForeBrush;
            var sf = g.MeasureString(Text, Font);
            // For example, Width 310 and a text width of 110 give x = 100.
            var x = (Width - sf.Width) / 2;
            // Text moves down one pixel, from y 7 to 8, while pressed.
            g.DrawString(Text, Font, foreBrush, x, _pressed ? 8 : 7, StringFormat.GenericTypographic);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
    // 
    // SpeedTestButton
    // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Size = new System.Drawing.Size(310, 32);
            this.UseVisualStyleBackColor = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
