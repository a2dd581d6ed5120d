/*
 * Exposes activation state and overall service status as observables built from the event sink's
 * ActivationStateChanged and VpnConnectionStateChanged events. Both raw streams are logged from
 * construction onward. The status stream pairs the latest event of each kind into a StateData
 * snapshot, keeps the previous snapshot beside the current one, and asks the converter for a
 * ServiceStatus from that pair.
 */
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Reactive.Linq;

namespace BrabeZa.BrowserHelper.Services.Adapter.State
{
    public class StatusProxy : IStatusProxy
    {
        public StatusProxy(
            ILogger<StatusProxy> logger,
            IAppServiceEventSink eventSink,
            IConverter converter)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));
           
            (ActivationState, Status) = Bind();
        }

        public IObservable<ActivationStateReply.Types.ActivationState> ActivationState { get; }
        public IObservable<ServiceStatus> Status { get; }

        private (IObservable<ActivationStateReply.Types.ActivationState>, IObservable<ServiceStatus>) Bind()
        {
            var activationStream = Observable
                .FromEvent<ActivationStateReply>(x => _eventSink.ActivationStateChanged += x,
                    x => _eventSink.ActivationStateChanged -= x);

            var connectionStream = Observable
                .FromEvent<ConnectionStateReply>(x => _eventSink.VpnConnectionStateChanged += x,
                    x => _eventSink.VpnConnectionStateChanged -= x);

            // These logging subscriptions attach handlers as soon as the proxy is constructed,
            // independently of anyone subscribing to the public streams.
            activationStream.Subscribe(x =>
                _logger.LogDebug($"ActivationStateChanged: {x.ActivationState} {x.Reason}"));

            connectionStream.Subscribe(x =>
                _logger.LogDebug($"ConnectionStateChanged: {x.State.Status} {x.State.Reason}"));

            var activationStateStream = activationStream
                .Select(x => x.ActivationState);

            // CombineLatest emits nothing until both event kinds have fired at least once. After
            // that, each event of either kind emits a pair using the latest value of the other.
            // Scan shifts the window: if snapshots A then B arrive, the pairs are (null, A) and
            // then (A, B), so GetStatus must handle a null Previous on the first emission. Each
            // subscriber to Status gets its own event handlers and its own Scan state.
            var status = activationStream
                .CombineLatest(connectionStream)
                .Select(x => new StateData(
                    new ActivationStateData(x.First.ActivationState, x.First.Reason),
                    new ConnectionStateData(x.Second.State.Status, x.Second.State.Reason)
                ))
                .Scan(
                    (Previous: (StateData)null, Current: (StateData)null),
                    (previous, current) => (previous.Current, current)
                )
                .Select(x => _converter.GetStatus(x.Previous, x.Current));

            // The target-typed new builds the tuple in the declared order: activation state first,
            // then status.
            return new(activationStateStream, status);
        }

        private readonly ILogger<StatusProxy> _logger;
        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
    }
}
