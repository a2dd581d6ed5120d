/*
 * Reports the connected Wi-Fi name both on demand and as a change-notifying property. MEF exports
 * each implementing class under this contract.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Managers
{
    [InheritedExport]
    public interface IWifiService : INotifyPropertyChanged
    {
        string GetConnectedWifiName();
        string ConnectedWifiName { get; }
    }
}
