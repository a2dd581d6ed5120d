using System;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.EngineProxy
{
    /// <summary>
    /// Covariant in TEvent, so a listener of derived events can serve as a listener of base events.
    /// </summary>
    public interface IJsonRpcEventsListener<out TEvent> : IDisposable
    {
        void Start();
        void Stop();
        IObservable<TEvent> Events { get; }
        IObservable<EventListenerStatus> Status { get; }
    }

    /// <summary>
    /// The listener of engine events (Dto.Event), as the services take it.
    /// </summary>
    public interface IJsonRpcEventsListener : IJsonRpcEventsListener<Event>
    {
    }

    public enum EventListenerStatus
    {
        Stopped,
        Connecting,
        Connected,
        ConnectionError
    }
}
