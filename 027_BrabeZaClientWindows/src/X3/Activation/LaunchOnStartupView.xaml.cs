using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation {
    /// <summary>
    /// Interaction logic for LaunchOnStartupView.xaml
    /// </summary>
    public partial class LaunchOnStartupView : UserControl {
        public LaunchOnStartupView() {
            InitializeComponent();
        }
    }
}
