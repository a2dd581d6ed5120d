using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    /// <summary>
    /// The members of StillConnectingHintViewModel, as its callers use them.
    /// </summary>
    public interface IStillConnectingHintViewModel : IScreen
    {
        bool Expected { get; set; }
    }
}
