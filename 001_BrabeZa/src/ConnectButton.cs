/*
 * Draws a button row for the connection list, in one of two kinds. A cluster button paints the
 * cluster's icon and name. When disabled, it paints a grayscale copy of the icon, an overlay image
 * and the text "Not available for TCP". A Video Streaming Optimizer button paints a fixed icon and
 * label. When pressed, icon and text drop one pixel. The clickable region is a rounded rectangle
 * the size of the normal-state image.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace BrabeZa
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Connect button with icon and text (server or cluster name)
    /// </summary>
    public class ConnectButton : ImageButton
    {
        /// <summary>
        /// Set only in the constructors. The parameterless constructor leaves the default value 0,
        /// ClusterButton.
        /// </summary>
        private readonly EType _type;
        private ServerCluster _cluster;
        /// <summary>
        /// Static and shared by every instance, so they are created once in the static constructor
        /// and never disposed here.
        /// </summary>
        private static readonly Brush ForeBrush;
        private static readonly Brush DisabledForeBrush;
        private static readonly Brush DisabledInfoBrush;
        private static readonly Font InfoFont;

        public enum EType {ClusterButton, VideoStreamingOptimizer, Undefined }

        static ConnectButton()
        {
            InfoFont = new Font(@"Arial", 9, FontStyle.Bold);
            ForeBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
            DisabledForeBrush = new SolidBrush(Color.FromArgb(167, 167, 167));
            DisabledInfoBrush = new SolidBrush(Color.FromArgb(100, 100, 100));
        }

        public ConnectButton()
        {
            InitializeComponent();
            ActiveImg = Properties.Resources.s_normal;
            DisabledImage = Properties.Resources.s_disabled;
            HoverImage = Properties.Resources.s_hovered;
            PressedImage = Properties.Resources.s_pressed;
            DisabledImageLayer2 = Properties.Resources.s_disabledl2;
            VsoIconImage = Properties.Resources.SmartDnsIcon;
        }

        public ConnectButton(ServerCluster cluster)
            : this()
        {
            _type = EType.ClusterButton;
            ServerCluster = cluster;
        }

        /// <summary>
        /// Clears the cluster, icon and grayscale icon so that only the fixed content for the given
        /// type is painted; Undefined paints only the base button.
        /// </summary>
        public ConnectButton(EType type)
            : this()
        {
            _type = type;
            ServerCluster = null;
            Image = null;
            DisabledFlagImage = null;
        }

        private Image DisabledFlagImage { get; set; }
        private Image VsoIconImage { get; set; }
        public Image DisabledImageLayer2 { get; set; }

        public ServerCluster ServerCluster
        {
            get
            {
                return _cluster;
            }

            // Assigning null stores null but keeps the previous Text and Image. The grayscale icon
            // is rebuilt on each non-null assignment whose cluster has an icon.
            set
            {
                _cluster = value;
                if (value == null)
                    return;

                Text = value.name;
                Image = value.Icon;
                if (Image != null)
                    DisabledFlagImage = AppUtils.ConvertImageToGrayscale(Image);
            }
        }

        protected override Region CreateRegion()
        {

            // Corner radius 7 on a rectangle the size of ActiveImg, so ActiveImg must be set
            // before the region is built.
            var path = AppUtils.RoundedCornerRectangle(0, 0, ActiveImg.Width, ActiveImg.Height, 7);

            return new Region(path);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Skips the base focus handling while the pointer is over the button.
            if (_hovered)
                return;

            base.OnGotFocus(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            var g = pe.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            switch (_type)
            {
                case EType.ClusterButton:
                    Brush fore =  Enabled ? ForeBrush: DisabledForeBrush;

                    if (Image != null)
                        g.DrawImageUnscaled(Enabled ? Image : DisabledFlagImage, 10, _pressed ? 12 : 11);

                    g.DrawString(Text, Font, fore, 35, _pressed ? 8 : 7, StringFormat.GenericTypographic);
                    // Enabled cluster buttons end here. Disabled ones also get the overlay layer
                    // and a notice drawn at x=180.
                    if (Enabled)
                        return;

                    g.DrawImageUnscaledAndClipped(DisabledImageLayer2, ClientRectangle);
                    g.DrawString("Not available for TCP", InfoFont, DisabledInfoBrush, 180, 10,
                        StringFormat.GenericTypographic);
                    break;

                case EType.VideoStreamingOptimizer:
                    if (VsoIconImage != null)
                        g.DrawImageUnscaled(VsoIconImage, 10, _pressed ? 11 : 10);

                    g.DrawString("Video Streaming Optimizer", Font, ForeBrush, 35, _pressed ? 8 : 7, StringFormat.GenericTypographic);
                    break;

                default:
                    return;
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ConnectButton
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Size = new System.Drawing.Size(310, 32);
            this.UseVisualStyleBackColor = false;
            this.ResumeLayout(false);

        }
    }

}
