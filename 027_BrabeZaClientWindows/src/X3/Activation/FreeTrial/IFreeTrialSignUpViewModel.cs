/*
 * Contract for the free-trial sign-up screen, marked IStateDriven. It takes an email with a
 * validity flag, shows an in-progress flag and a separate slow-progress flag with ResetSlow beside
 * it, and offers OpenTermsOfService and OpenPrivacyPolicy actions.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public interface IFreeTrialSignUpViewModel : IScreen, IStateDriven
    {
        string FreeTrialPeriod { get; }

        string Email { get; set; }
        bool IsEmailValid { get; }
        bool IsInProgress { get; }
        bool IsSlowProgress { get; }

        void OpenTermsOfService();
        void OpenPrivacyPolicy();
        void SignUp();
        void SignIn();
        void ResetSlow();
    }
}
