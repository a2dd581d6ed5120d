/*
 * Code-behind for the post-upgrade setup view, a UserControl whose constructor does nothing.
 */
using System.Windows.Controls;
using BrabeZa.Client.Windows.X3.Activation;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    /// <summary>
    /// Interaction logic for PostUpgradeSetupView.xaml
    /// </summary>
    public partial class PostUpgradeSetupView : UserControl
    {
        public PostUpgradeSetupView()
        {
        }
    }
}
