/*
 * A stream of NetworkChangeEvent, the type IConverter.GetNetworkChangeEvent makes.
 */
using System;
using BrabeZa.BrowserHelper.Handlers.Events;

namespace BrabeZa.BrowserHelper.Services.Adapter.Network
{
    public interface INetworkStateChangedProxy
    {
        IObservable<NetworkChangeEvent> NetworkStateChange { get; }
    }
}
