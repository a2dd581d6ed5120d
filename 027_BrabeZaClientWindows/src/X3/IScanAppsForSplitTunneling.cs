using System.Collections.ObjectModel;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The applications installed on the machine, offered for split tunnelling.
    /// </summary>
    public interface IScanAppsForSplitTunneling
    {
        ObservableCollection<SplitTunnelingAppDetails> Apps { get; }
    }
}
