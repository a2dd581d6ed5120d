/*
 * A radio button that paints itself as a tab: it picks an image from the checked and hover state,
 * centers it vertically at the left edge, draws the text after it, and outlines a rounded focus
 * path when focused. Mouse enter and leave set the hover flag, and the focus path is rebuilt on
 * each size change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace BrabeZa
{
    public class CustomTab : RadioButton
    {
        protected bool Hovered;
        private GraphicsPath _focusPath;
        private IContainer components;

        public CustomTab()
        {
            InitializeComponent(); 
        }

        public Image ImageHovered { get; set; }

        public Image ImageSelected { get; set; }

        public Image ImageNormal { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            var graphics = pe.Graphics;

            InvokePaintBackground(this, new PaintEventArgs(graphics, ClientRectangle));

            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
         
            // Checked wins over hover, so a selected tab keeps ImageSelected while the mouse is
            // over it.
            var background = Checked ? ImageSelected : (Hovered ? ImageHovered : ImageNormal);

            if (background != null)
            {
                // Integer centering: Height 30 with a 20-pixel image gives y = 5; an image taller
                // than the control gives a negative y.
                var y = ((Height - background.Height) / 2);
                graphics.DrawImage(background, new Rectangle(new Point(0, y), background.Size));
            }

            var brush = new SolidBrush(ForeColor);
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // Text starts 20 pixels from the left edge, whatever the image width.
            graphics.DrawString(Text, Font, brush, 20, 0, StringFormat.GenericTypographic);

            // A tab with empty text gets no focus outline.
            if (Focused && Text.Length > 0)
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.DrawPath(AppUtils.FocusPen, _focusPath);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Hovered = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hovered = false;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The path's width and height come from the current size, so it follows the control
            // when it is resized.
            _focusPath = AppUtils.RoundedCornerRectangle(15, 1, Width - 16, Height - 10, 5);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
