/*
 * Turns a location choice from the browser into a gRPC Place, asks the app service to make it
 * current, and reports the outcome under the "SelectLocation" name. GetPlace takes the place from
 * one of three sources: a country looked up through the location proxy, a place built from the
 * command's own fields for IsDip entries, or a plain location looked up by Id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Browser;
using Place = BrabeZa.AppService.Grpc.Place;

namespace BrabeZa.BrowserHelper.Handlers.Location;

public class SelectLocationHandler : ICommandHandler<SelectLocationCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly ILocationProxy _locationProxy;
    private readonly IAppServiceClientFactory _clientFactory;

    public SelectLocationHandler(IBrowserClient browserClient, ILocationProxy locationProxy,
        IAppServiceClientFactory clientFactory)
    {
        _browserClient = browserClient;
        _locationProxy = locationProxy;
        _clientFactory = clientFactory;
    }

    public async Task HandleAsync(SelectLocationCommand command, CancellationToken cancelToken = default)
    {
        var location = GetPlace(command);

        var response = await _clientFactory.GetClient().SetCurrentLocationAsync(new SetCurrentLocationRequest
        {
            Place = location
        });
        // Success means ErrorMessage is null or empty; any other text becomes a false status, and
        // that text is not forwarded to the browser.
        var status = new ResponseStatus(string.IsNullOrEmpty(response.ErrorMessage));
        await _browserClient.SendAsync(new Response<ResponseStatus>(SelectLocationCommand.Name, ResponseType.Result,
            status), cancelToken);
    }

    private Place GetPlace(SelectLocationCommand command)
    {
        // Country choices come first: when IsCountry is set, IsDip and the other fields are
        // ignored.
        if (command.IsCountry)
        {
            return _locationProxy.GetCountryByLocationId(command.Id);
        }

        if (!string.IsNullOrEmpty(command.Id))
        {
            return command.IsDip
                ? new Place
                {
                    DipLocation = new DipLocation
                    {
                        Ip = command.Ip,
                        Location = new AppService.Grpc.Location
                        {
                            Id = uint.Parse(command.Id),
                            PlaceId = uint.Parse(command.Id),
                            IconPath = command.CountryCode,
                            Name = command.CountryName
                        }
                    }
                }
                : _locationProxy.GetLocation(command.Id);
        }

        // Reached when IsCountry is false and Id is null or empty.
        throw new ArgumentException("Either Id or CountryCode should be defined", nameof(command));
    }
}
