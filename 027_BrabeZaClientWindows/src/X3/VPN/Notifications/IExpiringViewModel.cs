using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of ExpiringViewModel, as its callers use them.
    /// </summary>
    public interface IExpiringViewModel : IScreen
    {
        int ExpirationTime { get; set; }
        ExpirationTimeSlot ExpirationTimeSlot { get; set; }
        bool IsWarning { get; }
    }
}
