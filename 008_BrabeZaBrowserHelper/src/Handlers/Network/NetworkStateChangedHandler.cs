/*
 * Forwards each network-change event from the proxy to the browser unchanged. The constructor only
 * wraps the proxy stream; Init must be called to start forwarding, and each Init call adds another
 * subscription. Exceptions thrown while the send starts are logged and not rethrown.
 */
using System;
using Microsoft.Extensions.Logging;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Reactive;
using BrabeZa.BrowserHelper.Services.Adapter.Network;
using BrabeZa.BrowserHelper.Services.Browser;
using System.Reactive.Subjects;

namespace BrabeZa.BrowserHelper.Handlers.Network;

public class NetworkStateChangedHandler : INetworkStateChangedHandler
{
    private readonly IBrowserClient _browserClient;
    private readonly ILogger<NetworkStateChangedHandler> _logger;

    private readonly ISubject<NetworkChangeEvent> _networkStateChanged;

    public NetworkStateChangedHandler(IBrowserClient browserClient, ILogger<NetworkStateChangedHandler> logger,
        INetworkStateChangedProxy networkStateChangedProxy)
    {
        _browserClient = browserClient;
        _logger = logger;
        _networkStateChanged = networkStateChangedProxy.NetworkStateChange.ToStatefulSubject();
    }

    public void Init()
    {
        _networkStateChanged.Subscribe(data =>
        {
            try
            {
                // Unlike the location handler, there is no null check; the event is sent as
                // received, and delivery is not awaited.
                _browserClient.SendAsync(data);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unable to send event");
            }
        });
    }
}
