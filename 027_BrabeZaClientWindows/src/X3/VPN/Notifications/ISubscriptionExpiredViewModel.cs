using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of SubscriptionExpiredViewModel, as its callers use them.
    /// </summary>
    public interface ISubscriptionExpiredViewModel : IScreen
    {
        void Renew();
    }
}
