/*
 * Code-behind for the subscription-expired notification control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiredView.xaml
    /// </summary>
    public partial class SubscriptionExpiredView : UserControl
    {
        public SubscriptionExpiredView()
        {
            InitializeComponent();
        }
    }
}
