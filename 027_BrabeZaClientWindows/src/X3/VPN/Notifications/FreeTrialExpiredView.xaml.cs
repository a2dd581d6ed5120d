/*
 * Code-behind for the free-trial-expired notification control; its constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiredView.xaml
    /// </summary>
    public partial class FreeTrialExpiredView : UserControl
    {
        public FreeTrialExpiredView()
        {
            InitializeComponent();
        }
    }
}
