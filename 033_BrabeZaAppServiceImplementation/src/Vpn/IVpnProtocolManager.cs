/*
 * Exposes a single parameterless Start call.
 */
namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnProtocolManager
    {
        void Start();
    }
}
