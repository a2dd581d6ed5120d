using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
    /// <summary>
    /// The members of SubscriptionErrorViewModel, as its callers use them.
    /// </summary>
    public interface ISubscriptionErrorViewModel : IScreen
    {
        void ShowPaymentFailed();
        void ShowExpired();
        void Close();
    }
}
