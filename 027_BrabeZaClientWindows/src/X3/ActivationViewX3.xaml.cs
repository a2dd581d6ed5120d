using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3 {
    /// <summary>
    /// Interaction logic for ActivationView.xaml
    /// </summary>
    public partial class ActivationView : UserControl {

        /// <summary>
        /// The XAML names its controls so Caliburn.Micro conventions can bind them by name.
        /// </summary>
        public ActivationView() {
        }
    }
}
