// Added for the build: the general controls the first commit's panels are built from
// (GenericPanel, CardLayoutPanel, CustomProgress, CustomScrollbar, FacebookBrowserCtrl and the
// list view column click arguments), written from their callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// Base of every view: a double-buffered user control that can be transparent over the form's
    /// background image.
    /// </summary>
    public class GenericPanel : UserControl
    {
        public GenericPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }
    }

    /// <summary>
    /// Holds one view per key and shows one at a time, filling the panel.
    /// </summary>
    public class CardLayoutPanel : Panel
    {
        private readonly Dictionary<object, Control> _views = new Dictionary<object, Control>();

        public CardLayoutPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public object CurrentView { get; private set; }

        public void AddView(object key, Control view)
        {
            _views.Add(key, view);
            view.Visible = false;
            view.Location = Point.Empty;
            Controls.Add(view);
        }

        public void ShowView(object key)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ShowView(key)));
                return;
            }

            Control view = _views[key];
            SuspendLayout();
            foreach (Control other in _views.Values)
            {
                if (other != view) other.Visible = false;
            }
            view.Visible = true;
            view.BringToFront();
            ResumeLayout();
            CurrentView = key;
        }
    }

    /// <summary>
    /// A progress bar drawn from a left cap, a stretched middle and a right cap, filled with
    /// BarFill up to Value of Maximum.
    /// </summary>
    public class CustomProgress : Control
    {
        private int _value;
        private int _maximum = 100;

        public CustomProgress()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public Image BarFill { get; set; }
        public Image BackLeft { get; set; }
        public Image BackRight { get; set; }
        public Image BackSpan { get; set; }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = Math.Max(1, value); Invalidate(); }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                if (value < 0 || value > _maximum) throw new ArgumentOutOfRangeException("value");
                _value = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            int left = BackLeft != null ? BackLeft.Width : 0;
            int right = BackRight != null ? BackRight.Width : 0;
            if (BackLeft != null) g.DrawImage(BackLeft, 0, 0, left, Height);
            if (BackSpan != null) g.DrawImage(BackSpan, left, 0, Math.Max(0, Width - left - right), Height);
            if (BackRight != null) g.DrawImage(BackRight, Width - right, 0, right, Height);

            int fill = (int)((Width - left - right) * (long)_value / _maximum);
            if (fill <= 0) return;
            var bar = new Rectangle(left, 3, fill, Math.Max(1, Height - 6));
            if (BarFill != null)
            {
                g.DrawImage(BarFill, bar);
            }
            else
            {
                using (var brush = new SolidBrush(Color.FromArgb(0x2E, 0xA0, 0x43)))
                {
                    g.FillRectangle(brush, bar);
                }
            }
        }
    }

    /// <summary>
    /// A vertical scroll bar drawn from images: arrows at both ends, and a thumb made of top,
    /// middle and bottom pieces with stretched spans between them.
    /// </summary>
    public class CustomScrollbar : UserControl
    {
        private int _value;
        private int _minimum;
        private int _maximum;
        private int _largeChange = 10;
        private int _smallChange = 1;
        private bool _dragging;
        private int _dragOffset;

        public CustomScrollbar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Width = 16;
        }

        public event EventHandler Scroll;

        public Color ChannelColor { get; set; }
        public Image UpArrowImage { get; set; }
        public Image DownArrowImage { get; set; }
        public Image ThumbTopImage { get; set; }
        public Image ThumbTopSpanImage { get; set; }
        public Image ThumbMiddleImage { get; set; }
        public Image ThumbBottomSpanImage { get; set; }
        public Image ThumbBottomImage { get; set; }

        public int Minimum { get { return _minimum; } set { _minimum = value; Clamp(); Invalidate(); } }
        public int Maximum { get { return _maximum; } set { _maximum = value; Clamp(); Invalidate(); } }
        public int LargeChange { get { return _largeChange; } set { _largeChange = Math.Max(1, value); Invalidate(); } }
        public int SmallChange { get { return _smallChange; } set { _smallChange = value; } }

        public int Value
        {
            get { return _value; }
            set { _value = value; Clamp(); Invalidate(); }
        }

        /// <summary>
        /// Sets the value from outside (e.g. keyboard focus moving) and raises Scroll.
        /// </summary>
        public void SetValueExternal(int value)
        {
            Value = value;
            OnScroll();
        }

        /// <summary>
        /// Moves the value by the given number of small changes and raises Scroll.
        /// </summary>
        public void AdjustValue(int delta)
        {
            Value = _value + delta * _smallChange;
            OnScroll();
        }

        private int TopLimit { get { return Math.Max(_minimum, _maximum - _largeChange + 1); } }

        private void Clamp()
        {
            if (_value > TopLimit) _value = TopLimit;
            if (_value < _minimum) _value = _minimum;
        }

        private void OnScroll()
        {
            var handler = Scroll;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private int ArrowHeight(Image image) { return image != null ? image.Height : 16; }

        private Rectangle ThumbRectangle
        {
            get
            {
                int top = ArrowHeight(UpArrowImage), channel = Math.Max(1, Height - top - ArrowHeight(DownArrowImage));
                int range = _maximum - _minimum + 1;
                int thumb = Math.Max(20, Math.Min(channel, channel * _largeChange / Math.Max(1, range)));
                int span = TopLimit - _minimum;
                int y = top + (span <= 0 ? 0 : (channel - thumb) * (_value - _minimum) / span);
                return new Rectangle(0, y, Width, thumb);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            using (var brush = new SolidBrush(ChannelColor.IsEmpty ? Color.Silver : ChannelColor))
            {
                g.FillRectangle(brush, ClientRectangle);
            }
            if (UpArrowImage != null) g.DrawImage(UpArrowImage, 0, 0, Width, UpArrowImage.Height);
            if (DownArrowImage != null) g.DrawImage(DownArrowImage, 0, Height - DownArrowImage.Height, Width, DownArrowImage.Height);

            var thumb = ThumbRectangle;
            int topH = ThumbTopImage != null ? ThumbTopImage.Height : 0;
            int bottomH = ThumbBottomImage != null ? ThumbBottomImage.Height : 0;
            int middleH = ThumbMiddleImage != null ? ThumbMiddleImage.Height : 0;
            int spans = Math.Max(0, thumb.Height - topH - bottomH - middleH);
            int y = thumb.Top;
            if (ThumbTopImage != null) g.DrawImage(ThumbTopImage, 0, y, Width, topH);
            y += topH;
            if (ThumbTopSpanImage != null) g.DrawImage(ThumbTopSpanImage, 0, y, Width, spans / 2);
            y += spans / 2;
            if (ThumbMiddleImage != null) g.DrawImage(ThumbMiddleImage, 0, y, Width, middleH);
            y += middleH;
            if (ThumbBottomSpanImage != null) g.DrawImage(ThumbBottomSpanImage, 0, y, Width, spans - spans / 2);
            y += spans - spans / 2;
            if (ThumbBottomImage != null) g.DrawImage(ThumbBottomImage, 0, y, Width, bottomH);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var thumb = ThumbRectangle;
            if (e.Y < ArrowHeight(UpArrowImage)) AdjustValue(-1);
            else if (e.Y >= Height - ArrowHeight(DownArrowImage)) AdjustValue(1);
            else if (thumb.Contains(e.Location)) { _dragging = true; _dragOffset = e.Y - thumb.Top; }
            else AdjustValue(e.Y < thumb.Top ? -_largeChange : _largeChange);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging) return;
            int top = ArrowHeight(UpArrowImage), channel = Height - top - ArrowHeight(DownArrowImage) - ThumbRectangle.Height;
            if (channel <= 0) return;
            int value = _minimum + (e.Y - _dragOffset - top) * (TopLimit - _minimum) / channel;
            if (value != _value) { Value = value; OnScroll(); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }
    }

    public class ListViewColumnMouseEventArgs : MouseEventArgs
    {
        public ListViewColumnMouseEventArgs(MouseEventArgs e, ListViewItem item, ListViewItem.ListViewSubItem subItem)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Item = item;
            SubItem = subItem;
        }

        public ListViewItem Item { get; private set; }
        public ListViewItem.ListViewSubItem SubItem { get; private set; }
    }

    /// <summary>
    /// The like box of the service's social page. This build has no embedded browser, so the
    /// control stays empty and only records that the like box was asked for.
    /// </summary>
    public class FacebookBrowserCtrl : Control
    {
        public FacebookBrowserCtrl(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public bool ScrollBarsEnabled { get; set; }

        public bool LikeBoxRequested { get; private set; }

        public void AddLikeToBrabeZaPage()
        {
            LikeBoxRequested = true;
        }
    }
}
