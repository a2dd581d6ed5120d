/*
 * Exposes a single bindable flag, Expected, for the still-connecting hint view; code outside this
 * class sets it.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public class StillConnectingHintViewModel : Screen, IStillConnectingHintViewModel
    {
        private bool _expected;

        public bool Expected
        {
            get => _expected;
            set => this.SetProperty(ref _expected, value);
        }
    }
}
