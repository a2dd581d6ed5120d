/*
 * A WPF adorner that draws a busy overlay over an element: an optional translucent light-gray
 * backdrop, a ring of nine green dots that fade from opaque to faint, and an optional text line
 * under the ring. Three attached properties set on the adorned element (IsBusy,
 * HasTransparentBackground, BusyMsg) drive it; their change callbacks look up the BusyAdorner
 * instances in the element's adorner layer and push the new value into them, and the constructor
 * reads whatever values were already set. IsBusy starts or stops a DispatcherTimer whose ticks
 * advance the rotation angle and force a redraw in OnRender. The angle is static, so every running
 * adorner's timer advances the same shared value. A static dictionary remembers the adorners of
 * busy elements so that clearing IsBusy can still reach them once the element no longer has an
 * adorner layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace BrabeZa.Client.Windows.Framework.BusyIndicator
{
    public class BusyAdorner : Adorner
    {
        /// <summary>
        /// Rotation in degrees for the RotateTransform in OnRender; reset to 0 whenever any
        /// adorner's IsBusy changes.
        /// </summary>
        private static double _angle = 0;
        /// <summary>
        /// Degrees added per tick; with the 50 ms interval that is 20 ticks a second, 72 degrees a
        /// second, so one full turn takes 5 seconds (100 ticks).
        /// </summary>
        private static double _step = 3.6;
        private static TimeSpan _interval = new TimeSpan(0, 0, 0, 0, 50);

        private bool _isBusy;
        private bool _hasTransparentBackground;
        private string _message;
        private static Pen renderPen = new Pen();
        /// <summary>
        /// Radius of each dot; together with circleRadius the ring reaches 18 units out from the
        /// center.
        /// </summary>
        private static double renderRadius = 3;
        private static double circleRadius = 15;
        private DispatcherTimer _timer;
        /// <summary>
        /// Dot offsets from the center and their brushes, computed once in the constructor and
        /// indexed by dot number 0 to 8.
        /// </summary>
        private double[] _x = new double[9];
        private double[] _y = new double[9];
        private Brush[] _brushes = new Brush[9];

        public BusyAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // The timer is only created here; it runs only while IsBusy is true, through
            // Animation.
            _timer = new DispatcherTimer { Interval = _interval };
            _timer.Tick += IncrementAngle;

            int i;
            for (i = 0; i < 9; i++)
            {
                // Dots sit at angle π + i·2π/10, 36 degrees apart, but only nine of the ten slots
                // are filled, leaving a gap after the faintest dot. Dot 0 is at sin(π)·15,
                // cos(π)·15 = (0, -15), directly above the center.
                _x[i] = Math.Sin(Math.PI + i * Math.PI * 2 / 10) * circleRadius;
                _y[i] = Math.Cos(Math.PI + i * Math.PI * 2 / 10) * circleRadius;
                // Opacity falls by 0.1 per dot: dot 0 is 1.0, dot 8 is 0.2, which gives the ring
                // its fading tail.
                _brushes[i] = new SolidColorBrush(Colors.Green) { Opacity = 1.0 - i * 0.1 };
            }

            // The change callbacks only reach adorners already in the layer, so values set on the
            // element before this adorner existed are picked up here; IsBusy goes last so the
            // timer starts with the background and message already in place.
            HasTransparentBackground = GetHasTransparentBackground(adornedElement);
            BusyMsg = GetBusyMsg(adornedElement);
            IsBusy = GetIsBusy(adornedElement);
        }

        /// <summary>
        /// Timer tick handler: advances the shared angle by one step and requests a redraw.
        /// </summary>
        private void IncrementAngle(object sender, System.EventArgs args)
        {
            _angle = _angle + _step;
            this.InvalidateVisual();
        }

        #region HasTransparentBackgroundProperty

        /// <summary>
        /// Attached property; its default false means the gray backdrop is drawn.
        /// </summary>
        public static readonly DependencyProperty HasTransparentBackgroundProperty = DependencyProperty.RegisterAttached("HasTransparentBackground", typeof(bool), typeof(BusyAdorner), new FrameworkPropertyMetadata(false, HasTransparentBackgroundChangedCallback));

        /// <summary>
        /// Acts only on a real change: resets the angle, starts or stops the timer and redraws, and
        /// the redraw with false draws nothing, which clears the overlay.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    _angle = 0;
                    this.Animation(value);
                    this.InvalidateVisual();
                }
            }
        }

        public bool HasTransparentBackground
        {
            get { return _hasTransparentBackground; }
            set
            {
                if (_hasTransparentBackground != value)
                {
                    _hasTransparentBackground = value;
                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// A null or empty message draws no text.
        /// </summary>
        public string BusyMsg
        {
            get
            {
                return _message;
            }

            set
            {
                if (_message != value)
                {
                    _message = value;
                    this.InvalidateVisual();
                }
            }
        }

        void Animation(bool show)
        {
            if (show)
            {
                _timer.Start();
            }
            else
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Draws only while busy and only when the adorned element is a FrameworkElement, since its
        /// ActualWidth and ActualHeight size the overlay. Example for a 200×100 element: the ring
        /// is centered at (100, 50), and a message 60 wide and 14 high is drawn at (70, 65), its
        /// center 22 units below the ring's center, clear of the ring's 18-unit reach.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (IsBusy)
            {
                var adornedElement = AdornedElement as FrameworkElement;
                if (adornedElement == null)
                    return;
                var rect = new Rect(0, 0, adornedElement.ActualWidth, adornedElement.ActualHeight);
                if (!_hasTransparentBackground)
                {
                    var backgroundBrush = new SolidColorBrush(Colors.LightGray) { Opacity = 0.5 };
                    drawingContext.DrawRectangle(backgroundBrush, new Pen(), rect);
                }
                var renderWidth = (rect.Width / 2);
                var renderHeight = (rect.Height / 2);
                if (!string.IsNullOrEmpty(_message))
                {
                    // Fixed look for the message: Arial, size 11, black, laid out left to right
                    // with the "en" culture.
                    FormattedText ft = new FormattedText(_message, new CultureInfo("en"), FlowDirection.LeftToRight, new Typeface("arial"),
                        11, Brushes.Black);
                    drawingContext.DrawText(ft, new Point(renderWidth - ft.Width / 2, renderHeight - ft.Height / 2 + 22));
                }
                // The rotation is pushed after the text, so only the dots spin, about the ring's
                // center.
                drawingContext.PushTransform(new RotateTransform(_angle, renderWidth, renderHeight));
                for (int i = 0; i < 9; i++)
                {
                    double offsetX = _x[i] + renderWidth;
                    double offsetY = _y[i] + renderHeight;
                    drawingContext.DrawEllipse(_brushes[i], renderPen, new Point(offsetX, offsetY), renderRadius, renderRadius);
                }
            }
        }

        /// <summary>
        /// Copies the new value onto every BusyAdorner of the element; with no adorner layer or no
        /// adorners yet it does nothing, and the value is then read by the constructor when the
        /// adorner is created.
        /// </summary>
        private static void HasTransparentBackgroundChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fe = dependencyObject as FrameworkElement;
            if (fe != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(fe);
                if (layer != null)
                {
                    var adorners = layer.GetAdorners(fe);
                    if (adorners != null)
                    {
                        foreach (var adorner in adorners)
                        {
                            if (adorner is BusyAdorner)
                            {
                                (adorner as BusyAdorner).HasTransparentBackground = (bool)dependencyPropertyChangedEventArgs.NewValue;
                            }
                        }
                    }
                }
            }
        }

        public static void SetHasTransparentBackground(DependencyObject element, bool value)
        {
            element.SetValue(HasTransparentBackgroundProperty, value);
        }
        public static bool GetHasTransparentBackground(DependencyObject element)
        {
            return (bool)element.GetValue(HasTransparentBackgroundProperty);
        }

        #endregion

        #region IsBusyProperty

        /// <summary>
        /// Attached property on the adorned element; its callback is the only one that also reaches
        /// adorners through the cached array in _dic.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.RegisterAttached("IsBusy", typeof(bool), typeof(BusyAdorner), new FrameworkPropertyMetadata(false, IsBusyChangedCallback));

        /// <summary>
        /// Static map from a busy element to the adorner array found for it; entries are held until
        /// IsBusy is cleared.
        /// </summary>
        static Dictionary<FrameworkElement, Adorner[]> _dic = new Dictionary<FrameworkElement, Adorner[]>();
        /// <summary>
        /// Turning busy on or off: with an adorner layer the value goes to the element's current
        /// adorners; without one, the adorners remembered in _dic are used instead.
        /// </summary>
        private static void IsBusyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fe = dependencyObject as FrameworkElement;
            if (fe != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(fe);
                if (layer != null)
                {
                    var adorners = layer.GetAdorners(fe);
                    if (adorners != null)
                    {
                        // Only the first adorner list seen for a busy element is kept; later calls do
                        // not replace it, and it is dropped when the element stops being busy.
                        if ((bool)dependencyPropertyChangedEventArgs.NewValue)
                        {
                            if (!_dic.ContainsKey(fe))
                            {
                                _dic.Add(fe, adorners);
                            }
                        }
                        else
                        {
                            _dic.Remove(fe);
                        }
                        foreach (var adorner in adorners)
                        {
                            if (adorner is BusyAdorner)
                            {
                                (adorner as BusyAdorner).IsBusy = (bool)dependencyPropertyChangedEventArgs.NewValue;
                            }
                        }
                    }
                }
                else
                {
                    // No adorner layer here, for example once the element has left the visual
                    // tree, so the remembered adorners get the new value and the entry is then
                    // dropped; an element with no entry is ignored.
                    if (_dic.ContainsKey(fe))
                    {
                        var adorners = _dic[fe];
                        foreach (var adorner in adorners)
                        {
                            if (adorner is BusyAdorner)
                            {
                                (adorner as BusyAdorner).IsBusy = (bool)dependencyPropertyChangedEventArgs.NewValue;
                            }
                        }
                        _dic.Remove(fe);
                    }
                }
            }
        }

        public static void SetIsBusy(DependencyObject element, bool value)
        {
            element.SetValue(IsBusyProperty, value);
        }
        public static bool GetIsBusy(DependencyObject element)
        {
            return (bool)element.GetValue(IsBusyProperty);
        }

        #endregion

        #region BusyMsgProperty

        public static readonly DependencyProperty BusyMsgProperty = DependencyProperty.RegisterAttached("BusyMsg", typeof(string), typeof(BusyAdorner), new FrameworkPropertyMetadata(null, BusyMsgChangedCallback));

        /// <summary>
        /// Same pattern as the background callback: the message reaches only adorners present in
        /// the layer at this moment.
        /// </summary>
        private static void BusyMsgChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fe = dependencyObject as FrameworkElement;
            if (fe != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(fe);
                if (layer != null)
                {
                    var adorners = layer.GetAdorners(fe);
                    if (adorners != null)
                    {
                        foreach (var adorner in adorners)
                        {
                            if (adorner is BusyAdorner)
                            {
                                (adorner as BusyAdorner).BusyMsg = (string)dependencyPropertyChangedEventArgs.NewValue;
                            }
                        }
                    }
                }
            }
        }

        public static void SetBusyMsg(DependencyObject element, string value)
        {
            element.SetValue(BusyMsgProperty, value);
        }
        public static string GetBusyMsg(DependencyObject element)
        {
            return (string)element.GetValue(BusyMsgProperty);
        }

        #endregion
    }
}
