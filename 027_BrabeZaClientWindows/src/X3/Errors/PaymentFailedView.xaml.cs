using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for PaymentFailedView.xaml
    /// </summary>
    public partial class PaymentFailedView : UserControl
    {
        /// <summary>
        /// Buttons bind by name to UpdatePaymentDetails and SignOut.
        /// </summary>
        public PaymentFailedView()
        {
        }
    }
}
