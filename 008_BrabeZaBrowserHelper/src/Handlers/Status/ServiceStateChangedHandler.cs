/*
 * Pushes a ServiceStatusChangedEvent to the browser on each service status value, carrying the
 * previous status together with the new one. The constructor wraps the status proxy's stream once.
 * Init attaches the pipeline, and EventListener.Start calls Init.
 */
using BrabeZa.AppService.Grpc;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Reactive;
using BrabeZa.BrowserHelper.Services;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using BrabeZa.BrowserHelper.Services.Adapter.Status;
using BrabeZa.BrowserHelper.Services.Adapter.Subscriptions;
using BrabeZa.BrowserHelper.Services.Browser;
using Microsoft.Extensions.Logging;

namespace BrabeZa.BrowserHelper.Handlers.Status;

public class ServiceStateChangedHandler : IServiceStateChangedHandler
{
    private readonly IBrowserClient _browserClient;
    private readonly ILogger<ServiceStateChangedHandler> _logger;
    private readonly ISubject<ServiceStatus> _status;

    public ServiceStateChangedHandler(IBrowserClient browserClient, IStatusProxy statusProxy,
        ILogger<ServiceStateChangedHandler> logger)
    {
        _browserClient = browserClient;
        _logger = logger;
        _status = statusProxy.Status.ToStatefulSubject();
    }

    public void Init()
    {
        // Scan pairs each status with the one before it, starting from Unknown: statuses A then B
        // produce data built from (Unknown, A) and then from (A, B).
        _status
            .Scan(new ServiceStatusChangedData(ServiceStatus.Unknown, ServiceStatus.Unknown),
                (oldServiceStatus, newServiceStatus) =>
                    new ServiceStatusChangedData(oldServiceStatus.Newstate, newServiceStatus))
            .Subscribe(data =>
            {
                try
                {
                    // The send is not awaited, so the catch below sees only exceptions the call
                    // throws at once, and it keeps those exceptions out of the observable
                    // pipeline.
                    _browserClient.SendAsync(new ServiceStatusChangedEvent(data), CancellationToken.None);
                    return;
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Unable to send event");
                }
            });
    }
}
