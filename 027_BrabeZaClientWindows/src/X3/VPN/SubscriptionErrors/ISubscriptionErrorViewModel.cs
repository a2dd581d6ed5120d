using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
    /// <summary>
    /// The members of SubscriptionErrorViewModel that its callers use through the container.
    /// </summary>
    public interface ISubscriptionErrorViewModel : IScreen
    {
        void ShowPaymentFailed();
        void ShowExpired();
        void Close();
    }
}
