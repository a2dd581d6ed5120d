using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of ReconnectingHintViewModel that its callers use through the container.
    /// </summary>
    public interface IReconnectingHintViewModel : IScreen
    {
        bool IsNetworkLockOn { get; set; }
    }
}
