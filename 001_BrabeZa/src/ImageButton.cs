/*
 * Button that paints itself entirely from images, choosing one image per state (disabled, pressed,
 * hovered, normal) and sizing itself to the normal image. When focused, it outlines a rounded
 * rectangle inside its bounds. The mouse overrides keep the hover and press flags that OnPaint
 * reads, and OnSizeChanged rebuilds the focus outline that OnPaint draws.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    public class ImageButton : Button
    {
        protected bool _hovered = false;
        protected bool _pressed = false;
        protected Font _font;
        public Image ActiveImg { get; set; }
        public Image DisabledImage { get; set; }
        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
        public int CornerRadius { get; set; }

        /// <summary>
        /// Rebuilt on every size change so it tracks the current Width and Height.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath focusPath;

        public ImageButton()
        {
            CornerRadius = 5;
            InitializeComponent();

            UseCompatibleTextRendering = true;
            
            // UserPaint with AllPaintingInWmPaint makes OnPaint do all the drawing, and double
            // buffering avoids flicker when the image switches.
            SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer,
               true);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Applied once, when the window handle is created.
            Region = CreateRegion();
        }

        /// <summary>
        /// Hook for subclasses to supply a shaped region; here it returns the current Region, so
        /// the shape stays unchanged.
        /// </summary>
        protected virtual System.Drawing.Region CreateRegion()
        {
            return Region;
        }



        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            _hovered = true;
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            _hovered = false;
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs mevent)
        {
            _pressed = true;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            _pressed = false;
            base.OnMouseUp(mevent);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // While ActiveImg is set, any requested width and height are ignored and the button
            // takes the image's size, e.g. a 120x40 image keeps the button at 120x40 whatever the
            // layout asks for.
            if (ActiveImg != null)
            {
                base.SetBoundsCore(x, y, ActiveImg.Width, ActiveImg.Height, specified);
            }
            else
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // Insets the outline 3 pixels at the top and left and 4 at the right and bottom, e.g.
            // a 100x30 button gets a 93x23 path at (3,3).
            focusPath = AppUtils.RoundedCornerRectangle(3, 3, Width - 7, Height - 7, CornerRadius);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;

            // Paints the parent behind the button first, so transparent parts of the image show
            // the parent.
            ButtonRenderer.DrawParentBackground(g, pevent.ClipRectangle, this);
            Image img;
            if (Enabled)
            {
                // Pressed wins over hovered; a missing image for the chosen state leaves only the
                // parent background.
                img = _pressed ? PressedImage : _hovered ? HoverImage : ActiveImg;
            }
            else
            {
                img = DisabledImage;
            }

            if (img != null)
            {
                // Drawn at its own pixel size from the top-left corner and clipped to the client
                // area rather than scaled.
                g.DrawImageUnscaledAndClipped(img, ClientRectangle);
            }

            if (Focused)
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawPath(AppUtils.FocusPen, focusPath);
            }
        }

        #region Auto Generated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;


        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ImageButton
            // 
            AutoSize = true;
            ResumeLayout(false);

        }

        #endregion
    }
}
