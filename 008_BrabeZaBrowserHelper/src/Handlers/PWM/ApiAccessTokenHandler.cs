/*
 * Serves both API access token commands by calling the app service and relaying its reply to the
 * browser. Each call gets a client from the factory, wraps the reply's token and error message in
 * an AccessToken, and sends it as a Method response named "APIAccessToken". The cancel token
 * applies only to the browser send and is not passed to the gRPC call.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Services.Adapter.PWM;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.PWM;

using GetApiAccessToken = GetApiAccessTokenCommand;
using FetchApiAccessToken = FetchApiAccessTokenCommand;

public class ApiAccessTokenHandler : ICommandHandler<GetApiAccessToken>, ICommandHandler<FetchApiAccessToken>
{
    private readonly IBrowserClient _browserClient;
    private readonly IAppServiceClientFactory _appServiceClientFactory;

    public ApiAccessTokenHandler(IBrowserClient browserClient, IAppServiceClientFactory appServiceClientFactory)
    {
        _browserClient = browserClient;
        _appServiceClientFactory = appServiceClientFactory;
    }

    public async Task HandleAsync(GetApiAccessToken command, CancellationToken cancelToken = default)
    {
        var reply = await _appServiceClientFactory.GetClient().GetApiAccessTokenAsync(new GetApiAccessTokenRequest());
        var token = new AccessToken(reply.Token, reply.ErrorMessage);
        await _browserClient.SendAsync(new Response<AccessToken>("APIAccessToken", ResponseType.Method, token),
            cancelToken);
    }
    
    /// <summary>
    /// Differs from the Get variant only in the gRPC method it calls; both send the same response
    /// name, so the browser cannot tell the two replies apart by name.
    /// </summary>
    public async Task HandleAsync(FetchApiAccessToken command, CancellationToken cancelToken = default)
    {
        var reply = await _appServiceClientFactory.GetClient().FetchApiAccessTokenAsync(new FetchApiAccessTokenRequest());
        var token = new AccessToken(reply.Token, reply.ErrorMessage);
        await _browserClient.SendAsync(new Response<AccessToken>("APIAccessToken", ResponseType.Method, token),
            cancelToken);
    }
}
