/*
 * Serves two MFA commands through overloads of HandleAsync, chosen by command type: one asks the
 * app service to issue a code, the other submits a code to be checked. Both turn the service's
 * error enum into a true-or-false status and reply under the command's own name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Mfa;

public class MfaCodeHandler : ICommandHandler<RequestMfaCodeCommand>, ICommandHandler<ValidateMfaCodeCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly IAppServiceClientFactory _appServiceClientFactory;

    public MfaCodeHandler(IBrowserClient browserClient, IAppServiceClientFactory appServiceClientFactory)
    {
        _browserClient = browserClient;
        _appServiceClientFactory = appServiceClientFactory;
    }

    public async Task HandleAsync(RequestMfaCodeCommand command, CancellationToken cancelToken = default)
    {
        var response = await _appServiceClientFactory.GetClient().RequestMfaCodeAsync(new RequestMfaCodeRequest());
        // Every error value except NoError maps to false, and the specific reason is not passed
        // on.
        var status = new ResponseStatus(response.Error == RequestMfaCodeError.NoError);
        await _browserClient.SendAsync(new Response<ResponseStatus>(RequestMfaCodeCommand.Name, ResponseType.Method,
            status), cancelToken);
    }

    public async Task HandleAsync(ValidateMfaCodeCommand command, CancellationToken cancelToken = default)
    {
        var response = await _appServiceClientFactory.GetClient().ValidateMfaCodeAsync(new ValidateMfaCodeRequest
        {
            Code = command.Code
        });
        // Same mapping as the request path: only NoError counts as success.
        var status = new ResponseStatus(response.Error == ValidateMfaCodeError.NoError);
        await _browserClient.SendAsync(new Response<ResponseStatus>(ValidateMfaCodeCommand.Name, ResponseType.Method,
            status), cancelToken);
    }
}
