using System;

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
}
