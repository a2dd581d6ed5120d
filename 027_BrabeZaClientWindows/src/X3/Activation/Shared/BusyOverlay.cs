/*
 * A templated WPF control with a bindable Text value, which its template can show while work runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation.Shared
{
    public partial class BusyOverlay : Control
    {
        /// <summary>
        /// The default value is null, so the text stays empty until a binding or setter supplies
        /// one.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(BusyOverlay), new PropertyMetadata(null));

        public BusyOverlay()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
