/*
 * Code-behind for the upgrading-installation view; its constructor loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// Interaction logic for UpgradingInstallationView.xaml
    /// </summary>
    public partial class UpgradingInstallationView : UserControl
    {
        public UpgradingInstallationView()
        {
            InitializeComponent();
        }
    }
}
