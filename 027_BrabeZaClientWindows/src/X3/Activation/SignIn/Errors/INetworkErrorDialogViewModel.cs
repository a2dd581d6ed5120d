/*
 * Generic dialog for a sign-in network error that adds only a ContactSupport action.
 */
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn.Errors
{
    public interface INetworkErrorDialogViewModel : IGenericDialogViewModelBase
    {
        void ContactSupport();
    }
}
