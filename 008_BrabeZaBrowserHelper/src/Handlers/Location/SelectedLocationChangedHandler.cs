/*
 * Sends a SelectedLocationChanged event to the browser whenever the proxy's current location
 * changes. The constructor only wraps the stream, and nothing is sent until Init subscribes; each
 * Init call adds another subscription, so calling it twice sends every change twice.
 */
using System;
using Microsoft.Extensions.Logging;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Reactive;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Browser;
using System.Reactive.Subjects;

namespace BrabeZa.BrowserHelper.Handlers.Location;

public class SelectedLocationChangedHandler : ISelectedLocationChangedHandler
{
    private readonly IBrowserClient _browserClient;
    private readonly ILogger<SelectedLocationChangedHandler> _logger;

    private readonly ISubject<CurrentLocation?> _currentLocationChanged;

    public SelectedLocationChangedHandler(IBrowserClient browserClient,
        ILogger<SelectedLocationChangedHandler> logger, ILocationProxy locationProxy)
    {
        _browserClient = browserClient;
        _logger = logger;
        _currentLocationChanged = locationProxy.CurrentLocation.ToStatefulSubject();
    }

    public void Init()
    {
        _currentLocationChanged.Subscribe(data =>
        {
            try
            {
                // Null locations are dropped without sending any event.
                if (data != null)
                {
                    // The task from SendAsync is not awaited, so the callback returns without
                    // waiting for delivery.
                    _browserClient.SendAsync(new SelectedLocationChangedEvent(data));
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unable to send event");
            }
        });
    }
}
