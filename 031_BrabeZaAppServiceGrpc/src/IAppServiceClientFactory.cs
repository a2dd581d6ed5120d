/*
 * Declares a source of generated AppService gRPC clients, plus a flag saying whether a client is
 * ready.
 */
namespace BrabeZa.AppService.Grpc
{
    public interface IAppServiceClientFactory
    {
        bool IsClientReady { get; }

        AppService.AppServiceClient GetClient(bool waitForSuccess);

        AppService.AppServiceClient GetClient();
    }
}
