/*
 * Code-behind for the free-trial-expiring notification control; its constructor only loads the
 * XAML layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiringView.xaml
    /// </summary>
    public partial class FreeTrialExpiringView : UserControl
    {
        public FreeTrialExpiringView()
        {
            InitializeComponent();
        }
    }
}
