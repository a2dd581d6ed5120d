using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of PaymentFailedViewModel, as its callers use them.
    /// </summary>
    public interface IPaymentFailedViewModel : IScreen
    {
        void ActivatePaymentFailed();
    }
}
