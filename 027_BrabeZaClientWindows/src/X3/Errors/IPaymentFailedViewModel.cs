/*
 * State-driven screen for a failed payment. It exposes the IapType of the purchase and actions to
 * update payment details or sign out.
 */
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IPaymentFailedViewModel : IScreen, IStateDriven
    {
        IapType IapType { get; }
        void UpdatePaymentDetails();
        void SignOut();
    }
}
