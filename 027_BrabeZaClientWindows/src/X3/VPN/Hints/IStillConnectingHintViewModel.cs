using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of StillConnectingHintViewModel that its callers use through the container.
    /// </summary>
    public interface IStillConnectingHintViewModel : IScreen
    {
        bool Expected { get; set; }
    }
}
