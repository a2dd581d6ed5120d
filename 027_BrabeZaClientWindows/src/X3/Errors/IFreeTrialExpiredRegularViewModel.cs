/*
 * State-driven screen for an expired free trial. It carries the same unsecured-network fields as
 * the free-trial start screen, a CanShowMoneyBack flag, and actions to upgrade or enter an
 * activation code.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IFreeTrialExpiredRegularViewModel : IScreen, IStateDriven
    {
        bool IsUnsecuredNetworkStartup { get; set; }

        string UnsecuredNetworkName { get; set; }

        bool CanShowMoneyBack { get; }
        
        void UpgradeNow();
        void EnterActivationCode();
    }
}
