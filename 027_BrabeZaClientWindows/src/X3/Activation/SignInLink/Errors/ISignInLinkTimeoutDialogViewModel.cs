/*
 * Generic dialog for a sign-in link timeout, offering ReSend and Signin actions.
 */
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Errors
{
    public interface ISignInLinkTimeoutDialogViewModel : IGenericDialogViewModelBase
    {
        void ReSend();
        void Signin();
    }
}
