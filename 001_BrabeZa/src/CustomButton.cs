/*
 * A WinForms button that paints itself from skins made of a left cap, a tiled middle span and a
 * right cap, chosen by a BtnType. A static constructor fills one shared dictionary of skins.
 * Setting ButtonType copies a skin into per-instance image fields, and missing disabled or pressed
 * images fall back to the active ones. Mouse overrides keep hover and press flags, and OnPaint
 * uses them with Enabled to pick the images, then draws an optional Image, the text and, when
 * focused, a rounded outline. The control's height always follows the right cap image, and each
 * resize rebuilds the focus outline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BrabeZa {

    public class CustomButton : Button {
        /// <summary>
        /// These have no initializer and stay null until ButtonType is set; the constructor sets it
        /// first, so they are filled before any paint.
        /// </summary>
        protected Image DisabledLeft;
        protected Image DisabledRight;
        protected Image DisabledSpan;

        protected Image PressedLeft;
        protected Image PressedRight;
        protected Image PressedSpan;

        /// <summary>
        /// Each of the nine values gets a skin in the static constructor, so the TryGetValue miss
        /// in the ButtonType setter only happens for a value cast from an undefined number.
        /// </summary>
        public enum BtnType { TinyGray, SmallGray, SmallGreen, MediumGray, MediumGreen, MediumCyan, MediumBlue, MediumRed, Green };

        // Skins for all the button types:
        private class ButtonSkin {
            public Image ActiveLeft { get; set; }
            public Image ActiveRight { get; set; }
            public Image ActiveSpan { get; set; }
            public Image HoveredLeft { get; set; }
            public Image HoveredRight { get; set; }
            public Image HoveredSpan { get; set; }

            public Image DisabledLeft { get; set; }
            public Image DisabledRight { get; set; }
            public Image DisabledSpan { get; set; }

            public Image PressedLeft {
                get;
                set;
            }

            public Image PressedRight {
                get;
                set;
            }

            public Image PressedSpan {
                get;
                set;
            }
        }

        // Skins for all the button types:
        private static readonly Dictionary<BtnType, ButtonSkin> Skins = new Dictionary<BtnType, ButtonSkin>();

        /// <summary>
        /// Runs once, before the first CustomButton is created, and every instance shares the
        /// result. Dictionary.Add throws on a repeated key, so each type may be added only once.
        /// Skins that omit disabled or pressed images leave those properties null, and the
        /// ButtonType setter resolves them.
        /// </summary>
        static CustomButton() {
            ButtonSkin skin = new ButtonSkin {
                ActiveLeft = Resource.GrayBtn24LeftN, ActiveRight = Resource.GrayBtn24RightN, ActiveSpan = Resource.GrayBtn24SpanN, 
                HoveredLeft = Resource.GrayBtn24LeftH, HoveredRight = Resource.GrayBtn24RightH, HoveredSpan = Resource.GrayBtn24SpanH, 
                DisabledLeft = Resource.GrayBtn24LeftD, DisabledRight = Resource.GrayBtn24RightD, DisabledSpan = Resource.GrayBtn24SpanD, 
                PressedLeft = Resource.GrayBtn24LeftP, PressedRight = Resource.GrayBtn24RightP, PressedSpan = Resource.GrayBtn24SpanP
            };
            // TinyGray and MediumBlue are the only skins with pressed images. On the others,
            // pressing shows the active images, because of the fallback in the ButtonType setter.
            Skins.Add(BtnType.TinyGray, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.GrayBtnLeft, ActiveRight = Resource.GrayBtnRight, ActiveSpan = Resource.GrayBtnSpan,
                HoveredLeft = Resource.GrayBtnLeftH, HoveredRight = Resource.GrayBtnRightH, HoveredSpan = Resource.GrayBtnSpanH
            };
            Skins.Add(BtnType.SmallGray, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.GreenSmallBtnLeft, ActiveRight = Resource.GreenSmallBtnRight, ActiveSpan = Resource.GreenSmallBtnSpan,
                HoveredLeft = Resource.GreenSmallBtnLeftH, HoveredRight = Resource.GreenSmallBtnRightH, HoveredSpan = Resource.GreenSmallBtnSpanH
            };
            Skins.Add(BtnType.SmallGreen, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.GrayMedBtnLeft, ActiveRight = Resource.GrayMedBtnRight, ActiveSpan = Resource.GrayMedBtnSpan,
                HoveredLeft = Resource.GrayMedBtnLeftH, HoveredRight = Resource.GrayMedBtnRightH, HoveredSpan = Resource.GrayMedBtnSpanH
            };
            Skins.Add(BtnType.MediumGray, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.GreenMedBtnLeft, ActiveRight = Resource.GreenMedBtnRight, ActiveSpan = Resource.GreenMedBtnSpan,
                HoveredLeft = Resource.GreenMedBtnLeftH, HoveredRight = Resource.GreenMedBtnRightH, HoveredSpan = Resource.GreenMedBtnSpanH,
                DisabledLeft = Resource.GreenMedBtnLeftD, DisabledRight = Resource.GreenMedBtnRightD, DisabledSpan = Resource.GreenMedBtnSpanD
            };
            Skins.Add(BtnType.MediumGreen, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.CyanMedBtnLeft, ActiveRight = Resource.CyanMedBtnRight, ActiveSpan = Resource.CyanMedBtnSpan,
                HoveredLeft = Resource.CyanMedBtnLeftH, HoveredRight = Resource.CyanMedBtnRightH, HoveredSpan = Resource.CyanMedBtnSpanH
            };
            Skins.Add(BtnType.MediumCyan, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.BlueMedBtnLeftN, ActiveRight = Resource.BlueMedBtnRightN, ActiveSpan = Resource.BlueMedBtnSpanN,
                HoveredLeft = Resource.BlueMedBtnLeftH, HoveredRight = Resource.BlueMedBtnRightH, HoveredSpan = Resource.BlueMedBtnSpanH,
                DisabledLeft = Resource.BlueMedBtnLeftD, DisabledRight = Resource.BlueMedBtnRightD, DisabledSpan = Resource.BlueMedBtnSpanD,
                PressedLeft = Resource.BlueMedBtnLeftP, PressedRight = Resource.BlueMedBtnRightP, PressedSpan = Resource.BlueMedBtnSpanP
            };
            Skins.Add(BtnType.MediumBlue, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.RedBtnLeft, ActiveRight = Resource.RedBtnRight, ActiveSpan = Resource.RedBtnSpan,
                HoveredLeft = Resource.RedBtnLeftH, HoveredRight = Resource.RedBtnRightH, HoveredSpan = Resource.RedBtnSpanH
            };
            Skins.Add(BtnType.MediumRed, skin);

            skin = new ButtonSkin {
                ActiveLeft = Resource.GreenBtnLeft, ActiveRight = Resource.GreenBtnRight, ActiveSpan = Resource.GreenBtnSpan,
                HoveredLeft = Resource.GreenBtnLeftH, HoveredRight = Resource.GreenBtnRightH, HoveredSpan = Resource.GreenBtnSpanH,
                DisabledLeft = Resource.GreenBtnLeftD, DisabledRight = Resource.GreenBtnRightD, DisabledSpan = Resource.GreenBtnSpanD
            };
            Skins.Add(BtnType.Green, skin);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these gray images are in place
        /// even before ButtonType is assigned. The hovered defaults are the same images as the
        /// active ones.
        /// </summary>
        protected Image ActiveLeft = Resource.GrayBtnLeft;
        protected Image ActiveRight = Resource.GrayBtnRight;
        protected Image ActiveSpan = Resource.GrayBtnSpan;
        protected Image HoveredLeft = Resource.GrayBtnLeft;
        protected Image HoveredRight = Resource.GrayBtnRight;
        protected Image HoveredSpan = Resource.GrayBtnSpan;

        private bool _hovered;
        /// <summary>
        /// Set and cleared by the mouse overrides and read only in OnPaint to choose the image set.
        /// </summary>
        private bool _pressed;

        private BtnType _buttonType;

        // For placing the text:
        private readonly StringFormat _sf;
        /// <summary>
        /// Null until OnSizeChanged first runs; OnPaint draws it only while the button has focus.
        /// </summary>
        private GraphicsPath _focusPath;
        /// <summary>
        /// Zero is a signal to centre the image vertically, so an offset of exactly 0 pixels from
        /// the top cannot be requested.
        /// </summary>
        private int _imageVertOffset = 0;
        private int _imageToTextGap = 4;

        private IContainer components;

        public CustomButton() {
            // Assigning the type here fills the disabled and pressed image fields, which the
            // initializers leave null.
            ButtonType = BtnType.SmallGray;
            InitializeComponent();

            // SetStyle must come before assigning Color.Transparent, because WinForms rejects a
            // transparent BackColor unless SupportsTransparentBackColor is on.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;

            // The clone is needed because GenericTypographic returns a shared format, and this
            // instance's alignment is changed later in OnPaint.
            _sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;

            UpdateStyles();
        }

        public BtnType ButtonType {
            get {
                return _buttonType;
            }
            // The type is stored even when no skin matches; in that case every image field keeps
            // its previous value. The setter neither repaints nor resizes, so the new height
            // applies on the next bounds change.
            set {
                _buttonType = value;

                ButtonSkin skin;
                if (!Skins.TryGetValue(_buttonType, out skin))
                    return;

                ActiveLeft = skin.ActiveLeft;
                ActiveRight = skin.ActiveRight;
                ActiveSpan = skin.ActiveSpan;
                HoveredLeft = skin.HoveredLeft;
                HoveredRight = skin.HoveredRight;
                HoveredSpan = skin.HoveredSpan;
                // Example: MediumGray has no disabled images, so a disabled MediumGray button
                // shows its active images, and only the gray text marks it as disabled.
                DisabledLeft = skin.DisabledLeft ?? skin.ActiveLeft;
                DisabledRight = skin.DisabledRight ?? skin.ActiveRight;
                DisabledSpan = skin.DisabledSpan ?? skin.ActiveSpan;
                PressedLeft = skin.PressedLeft ?? skin.ActiveLeft;
                PressedRight = skin.PressedRight ?? skin.ActiveRight;
                PressedSpan = skin.PressedSpan ?? skin.ActiveSpan;
            }
        }

        // The distance in pixels from the top at which the image is placed (0 centers it vertically):
        public int ImageVerticalOffset {
            get { return _imageVertOffset; }
            set {
                _imageVertOffset = value;
                Invalidate();
            }
        }

        public int ImageToTextGap {
            get {
                return _imageToTextGap;
            }
            set {
                _imageToTextGap = value;
                Invalidate();
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
            // The requested height is discarded. If ActiveRight is 30 pixels tall, a request for
            // 50 still gives 30, whatever is set in the designer.
            base.SetBoundsCore(x, y, width, ActiveRight.Height, specified);
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            // Only the flag changes here; the hover images appear at the next repaint.
            _hovered = true;
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            _hovered = false;
            // Clearing the pressed flag too means that dragging out with the button held shows the
            // normal look rather than the pressed one.
            _pressed = false;
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            _pressed = true;
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            _pressed = false;
            // Repaints at once so the released look replaces the pressed images.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe) {
            var g = pe.Graphics;
            // Paints what lies behind the control first, so the transparent parts of the cap
            // images show the parent.
            InvokePaintBackground(this, new PaintEventArgs(g, ClientRectangle));

            // Nearest-neighbour sampling stops the caps and the tiled span from being smoothed at
            // their edges.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // State priority is disabled, then pressed, then hovered, then active. The same chain
            // is repeated for all three pieces so they always come from one state.
            Image left = Enabled ? (_pressed ? PressedLeft : (_hovered ? HoveredLeft : ActiveLeft)) : DisabledLeft;
            Image right = Enabled ? (_pressed ? PressedRight : (_hovered ? HoveredRight : ActiveRight)) : DisabledRight;
            Image span = Enabled ? (_pressed ? PressedSpan : (_hovered ? HoveredSpan : ActiveSpan)) : DisabledSpan;

            // Draw the left:
            if (left != null)
                g.DrawImage(left, new Rectangle(new Point(0, 0), left.Size));

            // Draw the right:
            if (right != null)
                g.DrawImage(right, new Rectangle(new Point(Width - right.Width, 0), right.Size));

            // Draw the span:
            if (span != null && left != null && right != null) {
                // The span fills only the gap between the caps. With Width 100 and 5-pixel caps it
                // covers x = 5 to 95, using the right cap's height.
                var backgroundBrush = new TextureBrush(span, WrapMode.Tile);
                g.FillRectangle(backgroundBrush, left.Width, 0, Width - right.Width - left.Width, right.Height);
            }

            // The color of the text being printed:
            var penColor = new SolidBrush(ForeColor);
            var penColorGray = new SolidBrush(Color.Gray);

            g.CompositingMode = CompositingMode.SourceOver;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.GammaCorrected;
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // Figure out where the image should go if there is one:
            Rectangle layoutRect;
            if (Image != null) {
                // When there is an image, the text starts just after it instead of being centred
                // across the button.
                _sf.Alignment = StringAlignment.Near;
                // Example: Height 24 and a 16-pixel image give vert = 4; a non-zero offset is used
                // as given. The image is always placed 10 pixels from the left.
                int vert = (_imageVertOffset == 0) ? (Height - Image.Height)/2 : _imageVertOffset;
                g.DrawImage(Image, new Rectangle(new Point(10, vert), Image.Size));
                // Text begins at 10 + image width + gap, so a 16-pixel image with the default gap
                // of 4 starts the text at x = 30.
                layoutRect = new Rectangle(Image.Width + 10 + _imageToTextGap, 0, ClientRectangle.Width, ClientRectangle.Height);
            }
            else {
                layoutRect = ClientRectangle;
            }

            // Disabled buttons draw their text in gray, ignoring ForeColor.
            g.DrawString(Text, Font, Enabled ? penColor : penColorGray, layoutRect, _sf);

            if (!Focused)
                return;

            // If this button is focused, draw the focus border around it:
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Uses the path built in OnSizeChanged, so the outline follows the current size.
            g.DrawPath(AppUtils.FocusPen, _focusPath);
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            // Rebuilt on every size change because the path is fixed to the width and height at
            // that moment.
            _focusPath = AppUtils.RoundedCornerRectangle(3, 3, Width - 7, Height - 7, 5);
        }

        protected override void Dispose(bool disposing) {
            // Releases the designer container when it exists before the base class disposes the
            // control.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();

            Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(238)));
            ResumeLayout(false);
        }

        #endregion
    }
}
