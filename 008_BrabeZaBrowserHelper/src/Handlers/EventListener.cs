/*
 * Starts the three state-change handlers that push events to the browser without waiting for a
 * command. Start calls Init on the service-state, network-state and selected-location handlers, in
 * that order. EventListener keeps no state beyond these handlers, so calling Start again calls
 * each Init again.
 */
using BrabeZa.BrowserHelper.Handlers.Location;
using BrabeZa.BrowserHelper.Handlers.Network;
using BrabeZa.BrowserHelper.Handlers.Status;

namespace BrabeZa.BrowserHelper.Handlers;

public class EventListener : IEventListener
{
    private readonly INetworkStateChangedHandler _networkStateChangedHandler;
    private readonly ISelectedLocationChangedHandler _selectedLocationChangedHandler;
    private readonly IServiceStateChangedHandler _serviceStateChangedHandler;

    public EventListener(IServiceStateChangedHandler serviceStateChangedHandler,
        INetworkStateChangedHandler networkStateChangedHandler,
        ISelectedLocationChangedHandler selectedLocationChangedHandler)
    {
        _serviceStateChangedHandler = serviceStateChangedHandler;
        _networkStateChangedHandler = networkStateChangedHandler;
        _selectedLocationChangedHandler = selectedLocationChangedHandler;
    }

    public void Start()
    {
        _serviceStateChangedHandler.Init();
        _networkStateChangedHandler.Init();
        _selectedLocationChangedHandler.Init();
    }
}
