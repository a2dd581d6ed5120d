/*
 * Code-behind for the subscription-expiring notification control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiringView.xaml
    /// </summary>
    public partial class SubscriptionExpiringView : UserControl
    {
        public SubscriptionExpiringView()
        {
            InitializeComponent();
        }
    }
}
