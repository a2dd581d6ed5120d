using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.Protocols
{
    /// <summary>
    /// The members of ProtocolCancellationDialogViewModel, as its callers use them.
    /// </summary>
    public interface IProtocolCancellationDialogViewModel : IGenericDialogViewModelBase
    {
        VpnProtocol Protocol { get; set; }
    }
}
