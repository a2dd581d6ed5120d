/*
 * Image-skinned button that switches between a blue "Run Tests" look and a red "Cancel" look
 * through Mode, each in normal, pressed, hovered or disabled artwork. Mouse overrides update the
 * _hovered and _pressed flags and call SetState, which works out _state and repaints. OnPaint
 * picks the image triple by Mode and _state, draws the left and right caps, tiles the span between
 * them, then draws the centered caption and, while focused, a focus outline that is rebuilt on
 * each resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BrabeZa {
	public class SpeedTestStartCancelButton: Button {

		#region Public members
		public enum EMode {
			Stop,
			Start
		}

		/// <summary>
		/// Setting Mode repaints at once, so the color and caption switch immediately.
		/// </summary>
		public EMode Mode {
			get { return _mode; }
			set { 
				_mode = value;
				Invalidate();
			}
		}
		#endregion

		#region Public interface
		public SpeedTestStartCancelButton() {
			InitializeComponent();
			Init();
		}

		public SpeedTestStartCancelButton(IContainer container) {
			container.Add(this);
			InitializeComponent();
			Init();
		}

		/// <summary>
		/// Shared by both constructors, which call it after InitializeComponent.
		/// </summary>
		private void Init() {
			Mode = EMode.Stop;
			
			// Init controls
			_enabledColorBrush = new SolidBrush(Color.White);
			_disabledColorBrush = new SolidBrush(Color.LightGray);
			// Indexed [Mode][EState][left, right, span], so the order of EMode (Stop, Start) must
			// match the blue and red groups, and the order of EState (Normal, Pressed, Hovered,
			// Disabled) must match the N, P, H, D rows.
			_images = new[] {
				new[] {
					new Image[]{ Resource.BlueMedBtnLeftN , Resource.BlueMedBtnRightN , Resource.BlueMedBtnSpanN },
					new Image[]{ Resource.BlueMedBtnLeftP , Resource.BlueMedBtnRightP , Resource.BlueMedBtnSpanP },
					new Image[]{ Resource.BlueMedBtnLeftH , Resource.BlueMedBtnRightH , Resource.BlueMedBtnSpanH },
					new Image[]{ Resource.BlueMedBtnLeftD , Resource.BlueMedBtnRightD , Resource.BlueMedBtnSpanD },
				},
				new[] {
					new Image[]{ Resource.RedMedBtnLeftN , Resource.RedMedBtnRightN , Resource.RedMedBtnSpanN },
					new Image[]{ Resource.RedMedBtnLeftP , Resource.RedMedBtnRightP , Resource.RedMedBtnSpanP },
					new Image[]{ Resource.RedMedBtnLeftH , Resource.RedMedBtnRightH , Resource.RedMedBtnSpanH },
					new Image[]{ Resource.RedMedBtnLeftD , Resource.RedMedBtnRightD , Resource.RedMedBtnSpanD },
				}
			};

			// User painting with double buffering; the transparent back color lets areas the
			// images leave uncovered show the parent.
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			BackColor = Color.Transparent;
			_sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			// Centered both ways, so DrawString places the caption in the middle of
			// ClientRectangle.
			_sf.Alignment = StringAlignment.Center;
			_sf.LineAlignment = StringAlignment.Center;
			UpdateStyles();
		}
		#endregion

		#region Implementation of event handlers
		/// <summary>
		/// Stop mode offers "Run Tests", and Start mode offers "Cancel".
		/// </summary>
		private const string StopStateText = "Run Tests";
		private const string StartStateText = "Cancel";
		public enum EState {
			Normal,
			Pressed,
			Hovered,
			Disabled
		}
		private void SetState() {
			// Priority is disabled, then pressed, then hovered, then normal.
			if (Enabled) {
				if (_pressed) {
					_state = EState.Pressed;
				} else {
					if (_hovered) {
						_state = EState.Hovered;
					} else {
						_state = EState.Normal;
					}
				}
			} else {
				_state = EState.Disabled;
			}
			Invalidate();
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			// Height is always forced to the height of the blue normal left image, whatever height
			// is requested, so the skin fits exactly.
			base.SetBoundsCore(x, y, width, _images[0][0][0].Height, specified);
		}

		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);

			// A press that began elsewhere does not turn into a hover look.
			if (!_pressed) {
				_hovered = true;
			}
			SetState();
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			// Both flags are cleared, so a press dragged off the button no longer shows as
			// pressed.
			_hovered = false;
			_pressed = false;
			SetState();
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			_pressed = true;
			SetState();
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			_pressed = false;
			SetState();
		}

		protected override void OnPaint(PaintEventArgs pe) {
			Graphics g = pe.Graphics;
			// The background is painted first so the transparent back color shows the parent
			// behind the images.
			InvokePaintBackground(this, new PaintEventArgs(g, ClientRectangle));
			g.InterpolationMode = InterpolationMode.NearestNeighbor;

			var leftImage = _images[(int)Mode][(int)_state][0];
			var rightImage = _images[(int)Mode][(int)_state][1];
			var spanImage = _images[(int)Mode][(int)_state][2];

			if (leftImage != null) g.DrawImage(leftImage, new Rectangle(new Point(0, 0), leftImage.Size));
			if (rightImage != null) g.DrawImage(rightImage, new Rectangle(new Point(Width - rightImage.Width, 0), rightImage.Size));
			if (spanImage != null && leftImage != null && rightImage != null) {
				var spanBrush = new TextureBrush(spanImage, WrapMode.Tile);
				// The span fills the gap between the caps: with width 120 and 10-pixel caps, it
				// starts at x 10 and is 100 wide. It is only drawn when all three images exist.
				g.FillRectangle(spanBrush, leftImage.Width, 0, Width - rightImage.Width - leftImage.Width, rightImage.Height);
			}

			g.CompositingMode = CompositingMode.SourceOver;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.CompositingQuality = CompositingQuality.GammaCorrected;
			g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			g.DrawString(Mode == EMode.Stop ? StopStateText : StartStateText, Font, Enabled ? _enabledColorBrush : _disabledColorBrush, ClientRectangle, _sf);

			if (!Focused) return;

			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawPath(AppUtils.FocusPen, _focusPath);
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			// Rebuilt on every size change so the focus outline drawn in OnPaint follows the
			// current button size.
			_focusPath = AppUtils.RoundedCornerRectangle(3, 3, Width - 7, Height - 7, 5);
		}
		#endregion


		#region Implementation
		private EMode _mode;

		private EState _state;
		private bool _hovered;
		private bool _pressed;

		private StringFormat _sf;
		private Image[][][] _images;

		private SolidBrush _enabledColorBrush;
		private SolidBrush _disabledColorBrush;

		private GraphicsPath _focusPath;

		private IContainer components;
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
}
