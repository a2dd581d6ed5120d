/*
 * Contract for restarting the tunnel driver and toggling the TAP and DCO adapters.
 */
namespace BrabeZa.VpnService.Implementation.Services
{
    public interface IDriverService
    {
        void RestartBrabeZaTun();
        void EnableTapAdapter();
        void DisableTapAdapter();
        void EnableDcoAdapter();
        void DisableDcoAdapter();
    }
}
