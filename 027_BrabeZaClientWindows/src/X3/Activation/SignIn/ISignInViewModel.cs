/*
 * Contract for signing in with an activation code, built on the shared sign-in base.
 * ActivationCode is the raw, settable input; CleanActivationCode is a separate read-only form, and
 * IsCodeValid sits beside it. IsInProgress and the settable IsSlowProgress describe progress, and
 * SwitchToSignInWithLink leads to the link-based sign-in.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public interface ISignInViewModel : ISignInViewModelBase
    {
        bool SignInWithToken { get; set; }

        bool IsInProgress { get; }
        bool IsSlowProgress { get; set; }

        bool IsTransitionToSigninWithLinkScreen { get; set; }

        bool IsCodeValid { get; }
        string ActivationCode { get; set; }
        string CleanActivationCode { get; }
        
        void SwitchToSignInWithLink();
        void SignIn();
        void ResetSlowProgress();
        void NeedHelpSignInWithKey();
        void Dashboard();
    }
}
