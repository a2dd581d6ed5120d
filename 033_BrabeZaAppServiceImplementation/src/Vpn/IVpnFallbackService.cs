/*
 * Forces a disconnect, optionally clearing the network lock.
 */
namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnFallbackService
    {
        void ForceDisconnect(bool clearNetworkLock);
    }
}
