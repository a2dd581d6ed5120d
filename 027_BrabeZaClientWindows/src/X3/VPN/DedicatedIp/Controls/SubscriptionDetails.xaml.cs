/*
 * Code-behind for a Grid-based control laid out in XAML; the constructor only loads that markup.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    /// <summary>
    /// Interaction logic for SubscriptionDetails.xaml
    /// </summary>
    public partial class SubscriptionDetails : Grid
    {
        public SubscriptionDetails()
        {
            InitializeComponent();
        }
    }
}
