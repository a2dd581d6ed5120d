using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Main.X2 {
    /// <summary>
    /// Interaction logic for VpnView.xaml
    /// </summary>
    public partial class VpnView : UserControl {
        /// <summary>
        /// Hosts the active item above a default action button, as laid out in its XAML.
        /// </summary>
        public VpnView() {
            // ncrunch: no coverage start
            InitializeComponent();
            // ncrunch: no coverage end
        }
    }
}
