/*
 * Supplies VpnService gRPC clients, with one overload that takes a waitForSuccess flag.
 */
namespace BrabeZa.VpnService.Grpc
{
    public interface IVpnServiceClientFactory
    {
        VpnService.VpnServiceClient GetClient();

        VpnService.VpnServiceClient GetClient(bool waitForSuccess);
    }
}
