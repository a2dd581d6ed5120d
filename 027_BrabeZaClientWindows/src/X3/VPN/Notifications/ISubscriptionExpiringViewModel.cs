using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of SubscriptionExpiringViewModel, as its callers use them.
    /// </summary>
    public interface ISubscriptionExpiringViewModel : IExpiringViewModel
    {
        void Renew();
    }
}
