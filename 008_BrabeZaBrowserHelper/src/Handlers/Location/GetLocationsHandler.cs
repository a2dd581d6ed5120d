/*
 * Answers location requests from a one-slot replay buffer fed by the location proxy. The
 * constructor subscribes at once, so the latest locations are kept from construction on;
 * HandleAsync asks the proxy to refresh, takes the buffer's current value and sends it as a
 * "locations" response.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Location;

public class GetLocationsHandler : ICommandHandler<GetLocationsCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly ILocationProxy _locationProxy;

    private readonly ReplaySubject<LocationData> _latestLocationData;

    public GetLocationsHandler(IBrowserClient browserClient, ILocationProxy locationProxy)
    {
        _browserClient = browserClient;
        _locationProxy = locationProxy;
        _latestLocationData = BindLatestLocationData();
    }

    public async Task HandleAsync(GetLocationsCommand command, CancellationToken cancelToken = default)
    {
        _locationProxy.RefreshLocations();
        // FirstAsync returns the buffered value at once if there is one, so it holds the refreshed
        // data only if the refresh has already emitted; with an empty buffer it waits for the
        // first emission.
        var locationData = await _latestLocationData.FirstAsync();

        var response = new Response<LocationData>("locations", ResponseType.Method, locationData);
        await _browserClient.SendAsync(response, cancelToken);
    }

    private ReplaySubject<LocationData> BindLatestLocationData()
    {
        var latestLocationData = new ReplaySubject<LocationData>(1);
        _locationProxy.Locations.Subscribe(latestLocationData);
        return latestLocationData;
    }
}
