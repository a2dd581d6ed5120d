/*
 * Each command becomes one gRPC call on a client fetched from the factory for that call. The
 * browser then gets a ResponseStatus of type Result under the command's Name, which says only
 * whether the reply's ErrorMessage was empty. For a connect, GetPlace picks the target from the
 * command's fields, either building a DipLocation itself or asking the location proxy.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Browser;
using Place = BrabeZa.AppService.Grpc.Place;

namespace BrabeZa.BrowserHelper.Handlers.Connection;

/// <summary>
/// Passes the extension's connect, disconnect and retry requests to the app service and replies with whether it
/// accepted them.
/// </summary>
public class ConnectionHandler : ICommandHandler<ConnectCommand>, ICommandHandler<DisconnectCommand>,
    ICommandHandler<RetryConnectCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly ILocationProxy _locationProxy;
    private readonly IAppServiceClientFactory _clientFactory;

    public ConnectionHandler(IBrowserClient browserClient, ILocationProxy locationProxy,
        IAppServiceClientFactory clientFactory)
    {
        _browserClient = browserClient;
        _locationProxy = locationProxy;
        _clientFactory = clientFactory;
    }

    public async Task HandleAsync(ConnectCommand command, CancellationToken cancelToken = default)
    {
        // With neither id nor country code the request carries no place and the app service connects to its
        // current location.
        var response = await _clientFactory.GetClient().ConnectAsync(new ConnectRequest
        {
            Place = GetPlace(command)
        });
        // This runs only after the call returns, so a call that throws sends no reply.
        await SendStatusAsync(ConnectCommand.Name, response.ErrorMessage, cancelToken);
    }

    public async Task HandleAsync(DisconnectCommand command, CancellationToken cancelToken = default)
    {
        var response = await _clientFactory.GetClient().DisconnectAsync(new DisconnectRequest());
        await SendStatusAsync(DisconnectCommand.Name, response.ErrorMessage, cancelToken);
    }

    public async Task HandleAsync(RetryConnectCommand command, CancellationToken cancelToken = default)
    {
        // Retry sends an empty ConnectRequest, so no place is chosen.
        var response = await _clientFactory.GetClient().RetryConnectAsync(new ConnectRequest());
        await SendStatusAsync(RetryConnectCommand.Name, response.ErrorMessage, cancelToken);
    }

    private async Task SendStatusAsync(string name, string errorMessage, CancellationToken cancelToken)
    {
        // A null or "" message gives true, and any text, such as "timeout", gives false.
        var status = new ResponseStatus(string.IsNullOrEmpty(errorMessage));
        await _browserClient.SendAsync(new Response<ResponseStatus>(name, ResponseType.Result, status), cancelToken);
    }

    /// <summary>
    /// The rules are tried in order and the first match wins: IsDip with an Id, then any Id, then a
    /// country code.
    /// </summary>
    private Place? GetPlace(ConnectCommand command)
    {
        if (command.IsDip && !string.IsNullOrEmpty(command.Id))
        {
            // uint.Parse turns the Id into both Id and PlaceId, so "42" gives 42, while "abc" or
            // "-1" throws and HandleAsync sends no reply. A null CountryCode leaves IconPath
            // empty.
            return new Place
            {
                DipLocation = new DipLocation
                {
                    Ip = command.Ip,
                    Location = new AppService.Grpc.Location
                    {
                        Id = uint.Parse(command.Id),
                        PlaceId = uint.Parse(command.Id),
                        IconPath = command.CountryCode ?? string.Empty,
                        Name = command.CountryName
                    }
                }
            };
        }

        // This is reached with a non-empty Id only when IsDip is false.
        if (!string.IsNullOrEmpty(command.Id))
        {
            return _locationProxy.GetLocation(command.Id);
        }

        // A country code counts only when Id is empty, so when both are given the Id wins.
        if (!string.IsNullOrEmpty(command.CountryCode))
        {
            return _locationProxy.GetCountryByCode(command.CountryCode);
        }

        // A null here leaves Place unset in the request.
        return null;
    }
}
