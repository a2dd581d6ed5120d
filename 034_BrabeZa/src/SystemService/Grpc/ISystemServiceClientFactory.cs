/*
 * Declares getting the system service gRPC client, optionally waiting for success.
 */
namespace BrabeZa.SystemService.Grpc
{
    public interface ISystemServiceClientFactory
    {
        SystemService.SystemServiceClient GetClient();

        SystemService.SystemServiceClient GetClient(bool waitForSuccess);
    }
}
