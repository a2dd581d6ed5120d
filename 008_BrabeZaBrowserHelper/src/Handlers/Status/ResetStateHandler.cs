/*
 * Handles ResetState by asking the app service to disconnect and then reporting success to the
 * browser as a Result response named "ResetState". The cancel token is passed only to the browser
 * send and not to the gRPC call.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Status;

public class ResetStateHandler : ICommandHandler<ResetStateCommand>
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly IBrowserClient _browserClient;

    public ResetStateHandler(IAppServiceClientFactory appServiceClientFactory, IBrowserClient browserClient)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _browserClient = browserClient;
    }

    public async Task HandleAsync(ResetStateCommand command, CancellationToken cancelToken = default)
    {
        var client = _appServiceClientFactory.GetClient();
        var response = await client.DisconnectAsync(new DisconnectRequest());
        // Success means the reply carried no error message, and a null message counts as success
        // just as an empty one does.
        var status = string.IsNullOrEmpty(response.ErrorMessage);
        await _browserClient.SendAsync(new Response<ResponseStatus>("ResetState", ResponseType.Result,
            new ResponseStatus(status)), cancelToken);
    }
}
