/*
 * Network options screen with the Wi-Fi networks in an observable UI collection, a selected
 * network, editable Preferences and a removal enable flag.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Windows.Options.Network
{
    public interface INetworkOptionsViewModel : IScreen
    {
        WifiNetwork SelectedNetwork { get; set; }
        Engine.Preferences Preferences { get; set; }
        ObservableCollection<WifiNetwork> NetworksOnUI { get; }
        bool IsRemoveFromListEnabled { get; }
    }
}
