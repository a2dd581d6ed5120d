/*
 * Paints two white text lines on top of an ImageButton's normal rendering: a heading picked by a
 * flag (speed test winner or recommended location) and a cluster name below it. SetBestLocation
 * stores both values and calls Refresh, so OnPaint redraws them at once. Both constructors start
 * with an empty name and the recommended-location heading.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace BrabeZa
{
    public class AutoConnectButton : ImageButton
    {
        private const string Label1TestWinner = "Connect to speed test winner";
        private const string Label1BestLocation = "Connect to recommended location";
        /// <summary>
        /// Both lines start 45 pixels from the left edge; the heading sits at y 3 and the name at y
        /// 18.
        /// </summary>
        private const int TextLeftMargin = 45;
        private const float Label1Top = 3;
        private const float Label2Top = 18;
        private string _clusterName;
        private bool _useTestWinner;
        private IContainer components;
        /// <summary>
        /// Fonts come from static fields on MainForm; if either is null, OnPaint skips the text.
        /// </summary>
        private readonly Font _label1Font = MainForm.Font105;
        private readonly Font _label2Font = MainForm.Font105Bold;
        private readonly SolidBrush _labelBrush = new SolidBrush(Color.White);

        public AutoConnectButton()
        {
            InitializeComponent();
            _clusterName = string.Empty;
            _useTestWinner = false;
        }

        public AutoConnectButton(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            _clusterName = string.Empty;
            _useTestWinner = false;
        }

        public void SetBestLocation(string clusterName, bool useTestWinner)
        {
            _clusterName = clusterName;
            _useTestWinner = useTestWinner;
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base image is painted first so the text lands on top of it.
            base.OnPaint(e);

            if (_label1Font == null || _label2Font == null)
            {
                return;
            }

            var g = e.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.DrawString(_useTestWinner ? Label1TestWinner : Label1BestLocation, _label1Font, _labelBrush, new PointF(TextLeftMargin, Label1Top));
            // An empty cluster name leaves the second line blank.
            g.DrawString(_clusterName, _label2Font, _labelBrush, new PointF(TextLeftMargin, Label2Top));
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
