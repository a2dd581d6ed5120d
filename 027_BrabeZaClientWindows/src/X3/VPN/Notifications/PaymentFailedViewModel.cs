/*
 * Notification shown when an auto-billed payment has failed. Activating it hands over to the
 * subscription error view model's payment-failed display.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class PaymentFailedViewModel : Screen, IPaymentFailedViewModel
    {
        private readonly ISubscriptionErrorViewModel _subscriptionError;

        public PaymentFailedViewModel(ISubscriptionErrorViewModel subscriptionError)
        {
            _subscriptionError = subscriptionError;
        }

        public void ActivatePaymentFailed()
        {
            _subscriptionError.ShowPaymentFailed();
        }
    }
}
