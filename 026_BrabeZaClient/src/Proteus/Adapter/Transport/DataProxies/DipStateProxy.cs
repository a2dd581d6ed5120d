/*
 * Turns the service's dedicated IP status event into an observable that keeps the latest value.
 * LatestDipReadyState is backed by a one-slot ReplaySubject, so a late subscriber gets the last
 * status at once. No status arrives until Bind has been called.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrabeZa.AppService.Grpc;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    /// <summary>
    /// Keep track of DIP status and broadcast to other components.
    /// </summary>
    public class DipStateProxy : IDipStateProxy
    {
        private readonly IAppServiceEventSink _eventSink;
        /// <summary>
        /// A buffer of one means only the most recent status is replayed.
        /// </summary>
        private readonly ReplaySubject<bool> _statusUpdates = new ReplaySubject<bool>(1);

        public DipStateProxy(IAppServiceEventSink eventSink)
        {
            _eventSink = eventSink;
            LatestDipReadyState = new ValueObservable<bool>(_statusUpdates);
        }

        /// <summary>
        /// Bind to client Dip status event
        /// </summary>
        public void Bind()
        {
            // Each status raised by the sink is pushed into _statusUpdates and replaces the
            // replayed value.
            Observable
                .FromEvent<bool>(x => _eventSink.DedicatedIpStatusChanged += x,
                                 x => _eventSink.DedicatedIpStatusChanged -= x)
                .Subscribe(_statusUpdates);
        }

        /// <inheritdoc />
        public IValueObservable<bool> LatestDipReadyState { get; }
    }
}
