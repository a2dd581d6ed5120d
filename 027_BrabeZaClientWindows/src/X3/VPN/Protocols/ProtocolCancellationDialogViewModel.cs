/*
 * View model for the protocol cancellation dialog. It passes the preferences service to
 * GenericDialogViewModelBase and holds one VpnProtocol value, which raises a change notification
 * through SetProperty when assigned.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.Protocols {
    public class ProtocolCancellationDialogViewModel : GenericDialogViewModelBase, IProtocolCancellationDialogViewModel {
        private VpnProtocol _protocol;

        public ProtocolCancellationDialogViewModel(IPreferencesService prefs):base(prefs)
        {
        }

        public VpnProtocol Protocol
        {
            get => _protocol;
            set => this.SetProperty(ref _protocol, value);
        }
    }
}
