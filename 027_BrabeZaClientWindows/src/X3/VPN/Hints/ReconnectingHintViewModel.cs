/*
 * Holds one bindable flag, IsNetworkLockOn, for the reconnecting hint view; it is set from outside
 * this class.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public class ReconnectingHintViewModel : Screen, IReconnectingHintViewModel
    {

        private bool _isNetworkLockOn;
        public bool IsNetworkLockOn
        {
            get => _isNetworkLockOn;
            set => this.SetProperty(ref _isNetworkLockOn, value);
        }
    }
}
