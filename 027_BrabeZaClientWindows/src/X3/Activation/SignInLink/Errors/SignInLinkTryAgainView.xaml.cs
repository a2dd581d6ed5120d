/*
 * Five sign-in-link error dialog views are declared here. Each is a partial GenericDialog subclass
 * whose constructor does nothing itself, so their behaviour comes from GenericDialog and from each
 * view's other partial declaration.
 */
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Errors
{
    public partial class SignInLinkTryAgainView : GenericDialog
    {
        public SignInLinkTryAgainView()
        {
        }
    }

    public partial class SignInLinkUseActivationCodeDialogView : GenericDialog
    {
        public SignInLinkUseActivationCodeDialogView()
        {
        }
    }

    public partial class SignInLinkCheckConnectionDialogView : GenericDialog
    {
        public SignInLinkCheckConnectionDialogView()
        {
        }
    }

    public partial class SignInLinkBusinessUserDialogView : GenericDialog
    {
        public SignInLinkBusinessUserDialogView()
        {
        }
    }

    public partial class SignInLinkTimeoutDialogView : GenericDialog
    {
        /// <summary>
        /// The matching view model turns this dialog's two actions into close results: false for
        /// ReSend and true for Signin.
        /// </summary>
        public SignInLinkTimeoutDialogView()
        {
        }
    }
}
