/*
 * Answers a GetStatus command with one snapshot of activation, service status, location,
 * subscription and latest-app data drawn from four proxies. The constructor wraps each proxy
 * stream once with ToStatefulSubject. HandleAsync then awaits the first value each subject
 * delivers, in a fixed order, packs the values into a GetStatusResult and sends it as a Method
 * response named "status". AppInfo, GetStatusResult and StatusInfo are the payload classes of that
 * response, and their properties are get-only.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Reactive;
using BrabeZa.BrowserHelper.Services.Adapter.LatestApp;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using BrabeZa.BrowserHelper.Services.Adapter.Subscriptions;
using BrabeZa.BrowserHelper.Services.Browser;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Subscription = BrabeZa.BrowserHelper.Services.Adapter.Subscriptions.Subscription;

namespace BrabeZa.BrowserHelper.Handlers.Status;

public class StatusHandler : ICommandHandler<GetStatusCommand>
{
    private readonly IBrowserClient _browserClient;
    private readonly IStatusProxy _statusProxy;
    private readonly ILocationProxy _locationProxy;
    private readonly ISubscriptionProxy _subscriptionProxy;
    private readonly ILatestAppProxy _latestAppProxy;
    /// <summary>
    /// The subjects are built once for each handler instance, so every request reads from the same
    /// wrapped streams.
    /// </summary>
    private readonly ISubject<ActivationStateReply.Types.ActivationState> _activationState;
    private readonly ISubject<ServiceStatus> _serviceStatus;
    private readonly ISubject<CurrentLocation> _currentLocation;
    private readonly ISubject<Subscription> _subscription;
    private readonly ISubject<LatestAppData> _latestAppData;

    public StatusHandler(IBrowserClient browserClient, IStatusProxy statusProxy,
        ILocationProxy locationProxy, ISubscriptionProxy subscriptionProxy,
        ILatestAppProxy latestAppProxy)
    {
        _browserClient = browserClient;
        _statusProxy = statusProxy;
        _locationProxy = locationProxy;
        _subscriptionProxy = subscriptionProxy;
        _latestAppProxy = latestAppProxy;
        _activationState = _statusProxy.ActivationState.ToStatefulSubject();
        _serviceStatus = _statusProxy.Status.ToStatefulSubject();
        _currentLocation = _locationProxy.CurrentLocation.ToStatefulSubject();
        _subscription = _subscriptionProxy.Subscription.ToStatefulSubject();
        _latestAppData = _latestAppProxy.LatestAppData.ToStatefulSubject();
    }

    public async Task HandleAsync(GetStatusCommand command, CancellationToken cancelToken = default)
    {
        // Each FirstAsync waits until its subject yields a value; if it yields none, the command
        // stays pending until the token is cancelled.
        var activationState = await _activationState.FirstAsync().ToTask(cancelToken);
        var serviceStatus = await _serviceStatus.FirstAsync().ToTask(cancelToken);

        CurrentLocation? currentLocation = null;
        // Location is read only when the state is Activated; otherwise the location stream is
        // never awaited and SelectedLocation stays null in the response.
        if (activationState == ActivationStateReply.Types.ActivationState.Activated)
        {
            currentLocation = await _currentLocation.FirstAsync().ToTask(cancelToken);
        }

        var subscription = await _subscription.FirstAsync().ToTask(cancelToken);

        var latestApp = await _latestAppData.FirstAsync().ToTask(cancelToken);

        // The subscription's WebsiteUrl is copied into StatusInfo while the whole subscription is
        // sent as well, so the URL appears twice in the payload.
        var response = new Response<GetStatusResult>("status", ResponseType.Method,
            new GetStatusResult(new StatusInfo(serviceStatus, currentLocation, subscription.WebsiteUrl), new AppInfo(latestApp.Version, latestApp.Url), subscription));

        await _browserClient.SendAsync(response, cancelToken);
    }
}

public class AppInfo
{
    public AppInfo(string latestVersion, string latestVersionUrl)
    {
        LatestVersion = latestVersion;
        LatestVersionUrl = latestVersionUrl;
    }

    public string LatestVersion { get; }

    public string LatestVersionUrl { get; }
}

public class GetStatusResult
{
    public GetStatusResult(StatusInfo state, AppInfo app, Subscription subscription)
    {
        Info = state;
        App = app;
        Subscription = subscription;
    }

    public StatusInfo Info { get; }

    public AppInfo App { get; }

    public Subscription Subscription { get; }
}

public class StatusInfo
{
    /// <summary>
    /// selectedLocation is null whenever the activation state was not Activated when the request
    /// was handled.
    /// </summary>
    public StatusInfo(ServiceStatus state, CurrentLocation? selectedLocation, string websiteUrl)
    {
        State = state;
        SelectedLocation = selectedLocation;
        WebsiteUrl = websiteUrl;
    }

    public ServiceStatus State { get; }
    public CurrentLocation? SelectedLocation { get; }
    public string WebsiteUrl { get; }
}
