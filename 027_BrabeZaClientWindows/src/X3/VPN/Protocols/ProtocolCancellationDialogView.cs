/*
 * Code-behind for the protocol cancellation dialog, a GenericDialog subclass whose constructor
 * does no work of its own.
 */
using System.Windows;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.Protocols
{
    /// <summary>
    /// Interaction logic for ProtocolCancellationDialogView.xaml
    /// </summary>
    public partial class ProtocolCancellationDialogView : GenericDialog
    {
        public ProtocolCancellationDialogView() {
        }
    }
}
