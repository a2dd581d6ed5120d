/*
 * Draws an arc covering a given percentage of a circle as a control bound to itself, since the
 * constructor makes the control its own DataContext. The view reads the computed points, size,
 * angle and large-arc flag. Percentage and Radius are the only inputs, and their setters raise
 * change events for the derived properties that depend on them.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3
{
    public partial class PartialCircle : UserControl, INotifyPropertyChanged
    {
        private double radius = 100;
        private double percentage = 13.0;

        public PartialCircle()
        {
            InitializeComponent();
            DataContext = this;
        }

        public double Percentage
        {
            get { return percentage; }
            set
            {
                percentage = value;
                OnPropertyChanged("Percentage");
                OnPropertyChanged("Angle");
                OnPropertyChanged("IsLarge");
                OnPropertyChanged("EndPoint");
            }
        }

        public double Radius
        {
            get { return radius; }
            set
            {
                radius = value;
                OnPropertyChanged("Radius");
                OnPropertyChanged("StartPoint");
                OnPropertyChanged("Center");
                OnPropertyChanged("Size");
                OnPropertyChanged("EndPoint");
            }
        }

        public Point Center
        {
            get { return new Point(radius, radius); }
        }

        public Point StartPoint
        {
            get { return new Point(0, radius); }
        }

        public Size Size
        {
            get { return new Size(radius, radius); }
        }

        public double Angle
        {
            // Maps percent to degrees, so the default of 13 gives 46.8. Values outside 0 to 100
            // pass through without clamping.
            get { return 360 * (Percentage/100); }
        }

        public bool IsLarge
        {
            get
            {
                // This is true once the sweep exceeds 180 degrees, and exactly 50 gives false.
                if (Percentage > 50)
                    return true;
                return false;
            }
        }

        public Point EndPoint
        {
            get
            {
                // Subtracting 180 makes 0 percent land on StartPoint (0, radius). With radius 100
                // and 25 percent, the end angle is -90 and the point is (100, 0), the top of the
                // circle because y grows downward.
                double endAngle = (Angle - 180);
                return CalculateCircleCoordinates(Center, radius, endAngle);
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler first means a listener removed between the check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private Point CalculateCircleCoordinates(Point center, double radius, double angle)
        {
            double angleRad = angle*Math.PI/180;
            return new Point(center.X + radius * Math.Cos(angleRad), center.Y + radius * Math.Sin(angleRad));
        }
    }
}
