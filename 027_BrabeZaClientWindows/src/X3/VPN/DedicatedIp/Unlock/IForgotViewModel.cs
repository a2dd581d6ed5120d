using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock
{
    /// <summary>
    /// The members of ForgotViewModel, as its callers use them.
    /// </summary>
    public interface IForgotViewModel : IGenericDialogViewModelBase
    {
    }
}
