using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3 {
    /// <summary>
    /// Interaction logic for FraudsterView.xaml
    /// </summary>
    public partial class FraudsterView : UserControl {
        public FraudsterView() {
            InitializeComponent();
        }
    }
}
