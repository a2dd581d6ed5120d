/*
 * Contract for signing in through an emailed link. It takes an email with a validity flag, keeps
 * EmailSent as a separate settable field, and tracks its view through the SignInLinkUIState
 * values. IsBusy marks work in progress.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation.SignIn;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink
{
    public interface ISignInLinkViewModel : ISignInViewModelBase
    {
        bool IsBusy { get; set; }

        string EmailSent { get; set; }
        string Email { get; set; }
        bool IsEmailValid { get; }

        bool IsTransitionToSigninWithKeyScreen { get; set; }

        SignInLinkUIState UIState { get; set; }
        
        void SwitchToSignInWithKey();
        /// <summary>
        /// isReSend defaults to false, so a plain call counts as a first send; the UI states keep a
        /// first send and a resend apart.
        /// </summary>
        System.Threading.Tasks.Task SendSignInLinkAsync(bool isReSend = false);
        void NeedHelpSignInWithLink();
        void ResetUI();
    }

    /// <summary>
    /// Values are numbered from zero, so Initial is the default value of any field of this type
    /// that is not set.
    /// </summary>
    public enum SignInLinkUIState
    {
        Initial = 0,
        SendSuccess = 1,
        ResendSuccess = 2,
    }
}
