/*
 * Fetches in-app messages from the app service over gRPC, maps each one to the local InAppMessage
 * shape, and sends the list to the browser as a "messages" response. The request carries no
 * filters, so the whole set the service returns is forwarded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Adapter.IAM;
using BrabeZa.BrowserHelper.Services.Browser;
using InAppMessage = BrabeZa.BrowserHelper.Services.Adapter.IAM.InAppMessage;

namespace BrabeZa.BrowserHelper.Handlers.IAM;

public class GetMessagesHandler : ICommandHandler<GetMessagesCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly IAppServiceClientFactory _appServiceClientFactory;

    public GetMessagesHandler(IBrowserClient browserClient, IAppServiceClientFactory appServiceClientFactory)
    {
        _browserClient = browserClient;
        _appServiceClientFactory = appServiceClientFactory;
    }

    public async Task HandleAsync(GetMessagesCommand command, CancellationToken cancelToken = default)
    {
        // Button text, button URL and message text are copied field by field in the service's
        // order; an empty reply yields an empty list, which is still sent.
        var messages = (await _appServiceClientFactory.GetClient().GetInAppMessagesAsync(
                new GetInAppMessagesRequest()))
            .Messages.Select(x => new InAppMessage(x.ButtonText, x.ButtonUrl, x.Message))
            .ToList();

        await _browserClient.SendAsync(
            new Response<List<InAppMessage>>("messages", ResponseType.Method, messages), cancelToken);
    }
}
