/*
 * Code-behind for the trial-expired view, plus a Run subclass whose BoundText dependency property
 * copies each new value into the Run's Text so that inline text can be data-bound.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiredView.xaml
    /// </summary>
    public partial class FreeTrialExpiredView : UserControl
    {
        public FreeTrialExpiredView()
        {
            this.InitializeComponent();
        }
    }

    public class BindableRun : Run
    {
        public static readonly DependencyProperty BoundTextProperty =
            DependencyProperty.Register("BoundText", typeof (string), typeof (BindableRun),
                new PropertyMetadata(OnBoundTextChanged));

        /// <summary>
        /// Copies every change of BoundText into Text, null included; edits made to Text directly
        /// are not copied back into BoundText.
        /// </summary>
        private static void OnBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = ((Run) d);
            textBlock.Text = (string) e.NewValue;
        }

        public string BoundText
        {
            get { return (string) GetValue(BoundTextProperty); }
            set { SetValue(BoundTextProperty, value); }
        }
    }
}
