using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation {
    /// <summary>
    /// Interaction logic for HelpImproveView.xaml
    /// </summary>
    public partial class HelpImproveView : UserControl {
        public HelpImproveView() {
            // Loads the XAML markup, whose root control is named ucHelpImprove, into this
            // instance.
            InitializeComponent();
        }
    }
}
