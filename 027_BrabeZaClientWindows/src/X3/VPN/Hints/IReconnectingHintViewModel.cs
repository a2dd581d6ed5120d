using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of ReconnectingHintViewModel, as its callers use them.
    /// </summary>
    public interface IReconnectingHintViewModel : IScreen
    {
        bool IsNetworkLockOn { get; set; }
    }
}
