using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Interaction logic for CircularArc.xaml
    /// </summary>
    public partial class CircularArc : Control
    {
        // Using a DependencyProperty as the backing store for StartAngle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register(nameof(StartAngle), typeof(double), typeof(CircularArc), new PropertyMetadata(0d));

        // Using a DependencyProperty as the backing store for EndAngle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register(nameof(EndAngle), typeof(double), typeof(CircularArc), new PropertyMetadata(0d));

        // Using a DependencyProperty as the backing store for Thickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.RegisterAttached("Thickness", typeof(double), typeof(CircularArc), new PropertyMetadata(0d));

        /// <summary>
        /// Arc whose angles are in degrees; the template turns them into geometry through the arc
        /// converters.
        /// </summary>
        public CircularArc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Degrees measured clockwise from the top, matching ArcPointConverter.
        /// </summary>
        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        /// <summary>
        /// Degrees clockwise from the top; the sweep from StartAngle decides the large-arc flag.
        /// </summary>
        public double EndAngle
        {
            get => (double)GetValue(EndAngleProperty);
            set => SetValue(EndAngleProperty, value);
        }

        /// <summary>
        /// Registered as attached, so the stroke width can be set on other elements and read by the
        /// arc template.
        /// </summary>
        public static double GetThickness(DependencyObject obj)
        {
            return (double)obj.GetValue(ThicknessProperty);
        }

        public static void SetThickness(DependencyObject obj, double value)
        {
            obj.SetValue(ThicknessProperty, value);
        }
    }
}
