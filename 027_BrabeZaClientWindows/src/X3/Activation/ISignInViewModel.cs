/*
 * Declares what a sign-in view binds to: an editable activation code, read-only visibility and
 * enabled flags, a nested hint view model, and parameterless void commands.
 */
namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface ISignInViewModel
    {
        IStillActivatingHintViewModel StillActivatingHint { get; }

        string ActivationCode { get; set; }
        bool DefaultPromptVisible { get; }
        bool DefaultButtonIsEnabled { get; }
        bool ActivationProgressVisible { get; }
        bool NetworkErrorPromptVisible { get; }
        bool InvalidPasswordPromptVisible { get; }

        void DefaultButton();

        void BuyASubscription();

        void CheckConnection();

        void ContactSupportNetwork();

        void ActivationCodeSupport();

        void ContactSupportSignIn();
    }
}
