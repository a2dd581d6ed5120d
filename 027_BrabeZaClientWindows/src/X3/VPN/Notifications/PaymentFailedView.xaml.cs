/*
 * Code-behind for the payment-failed notification; its constructor loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class PaymentFailedView : UserControl
    {
        public PaymentFailedView()
        {
            InitializeComponent();
        }
    }
}
