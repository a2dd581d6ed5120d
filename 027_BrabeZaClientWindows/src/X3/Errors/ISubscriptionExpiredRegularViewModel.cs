/*
 * State-driven screen for an expired subscription, offering to buy a new one or enter an
 * activation code.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface ISubscriptionExpiredRegularViewModel : IScreen, IStateDriven
    {
        void BuyNewSubscription();
        void EnterActivationCode();
    }
}
