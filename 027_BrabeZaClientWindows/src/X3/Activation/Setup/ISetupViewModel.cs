/*
 * Setup screen contract that adds only a BuyASubscription action to the shared setup base.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.Setup
{
    public interface ISetupViewModel : ISetupViewModelBase
    {
        void BuyASubscription();
    }
}
