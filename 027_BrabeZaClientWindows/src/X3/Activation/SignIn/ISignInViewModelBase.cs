/*
 * Common sign-in screen contract, marked IStateDriven, with a CanSignUp flag, a SwitchToSignUp
 * action and a BuySubscription action.
 */
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public interface ISignInViewModelBase : IScreen, IStateDriven
    {
        bool CanSignUp { get; }

        void BuySubscription();

        void SwitchToSignUp();
    }
}
