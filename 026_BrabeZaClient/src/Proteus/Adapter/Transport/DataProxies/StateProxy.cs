/*
 * Builds the service state stream from activation and connection state events, taking the
 * subscription reported by the subscription proxy into account. The two events are combined into
 * StateData. The converter then turns each item, together with its predecessor, into
 * ServiceStateChangedData. Some states are held back while the subscription status is NONE.
 * ResetState feeds a subject that pushes an already combined state through the pipeline again.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class StateProxy : IStateProxy
    {
        private static readonly ILog Log = LogManager.GetLogger<StateProxy>();

        private readonly IAppServiceEventSink _eventSink;
        private readonly ISubscriptionProxy _subscriptionProxy;
        private readonly IConverter _converter;
        /// <summary>
        /// This subject does not replay. A reset before both state events have fired has no state
        /// to repeat and has no effect.
        /// </summary>
        private readonly Subject<Unit> _statusReset = new Subject<Unit>();

        public StateProxy(IAppServiceEventSink eventSink, ISubscriptionProxy subscriptionProxy, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _subscriptionProxy = subscriptionProxy ?? throw new ArgumentNullException(nameof(subscriptionProxy));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            State = new ValueObservable<BrabeZa.Client.Engine.Dto.ServiceStateChangedData>(Bind());
        }

        public IValueObservable<BrabeZa.Client.Engine.Dto.ServiceStateChangedData> State { get; }

        public void ResetState()
        {
            _statusReset.OnNext(Unit.Default);
        }

        private IObservable<BrabeZa.Client.Engine.Dto.ServiceStateChangedData> Bind()
        {
            var activationStateObservable = Observable.FromEvent<ActivationStateReply>(x => _eventSink.ActivationStateChanged += x, x => _eventSink.ActivationStateChanged -= x);
            // This subscription only logs; the state pipeline below subscribes to the same event
            // separately.
            activationStateObservable
                .Subscribe(x => Log.Debug($"ActivationStateChanged: {x?.ActivationState} {x?.Reason}"));

            var connectionStateObservable = Observable.FromEvent<ConnectionStateReply>(x => _eventSink.VpnConnectionStateChanged += x, x => _eventSink.VpnConnectionStateChanged -= x);
            connectionStateObservable
                .Subscribe(x => Log.Debug($"ConnectionStateChanged: {x?.State?.Status} {x?.State?.Reason}"));

            // No StateData is produced until both activation and connection events have fired
            // once. After that, either event re-emits with the latest value of the other.
            var combo = activationStateObservable
                .CombineLatest(connectionStateObservable)
                .Select(x => new StateData(x.Item1.ActivationState, x.Item1.Reason, x.Item2.State.Status, x.Item2.State.Reason));

            // For each StateData, an inner stream is built that repeats that same value whenever
            // ResetState is called. Merging it with combo lets a reset send the state through the
            // converter again without a new event.
            var mergedState = combo.Merge(combo.SwitchTo(state =>
                                                 _statusReset.Select(_ => state)));

            // Each converted state is combined with the subscription. When the new state is one of
            // the listed states and the subscription status is NONE, the state waits for the first
            // subscription whose status is not NONE; otherwise it passes on at once. For example,
            // a Connected state arriving while the status is NONE reaches subscribers only after
            // the subscription proxy reports another status.
            var state = mergedState.CombineWithPrevious()
                .Select(x => _converter.GetState(x.Item1, x.Item2))
                .CombineLatest(_subscriptionProxy.Subscription)
                .SwitchTo(x => x.Item1.Newstate.IsOneOf(ServiceStatusEnum.ServiceStateSubscriptionExpired,
                                                        ServiceStatusEnum.ServiceStateLicenseRevoked,
                                                        ServiceStatusEnum.ServiceStateActivated,
                                                        ServiceStatusEnum.ServiceStateReady,
                                                        ServiceStatusEnum.ServiceStateConnectionError,
                                                        ServiceStatusEnum.ServiceStateConnectionSetupError,
                                                        ServiceStatusEnum.ServiceStateConnecting,
                                                        ServiceStatusEnum.ServiceStateConnected,
                                                        ServiceStatusEnum.ServiceStateDisconnecting,
                                                        ServiceStatusEnum.ServiceStateConnectionErrorDipServerOffline)
                               && x.Item2.Status == SubscriptionStatusType.NONE
                                ? _subscriptionProxy.Subscription
                                    .FirstOrEmpty(subscr => subscr.Status != SubscriptionStatusType.NONE)
                                    .Select(_ => x.Item1)
                                : Observable.Return(x.Item1))
                .StartWith(new ServiceStateChangedData
                {
                    Newstate = ServiceStatusEnum.ServiceStateUnknown,
                })
                .DistinctUntilChanged();

            // Subscribers first see a ServiceStateUnknown value. DistinctUntilChanged then drops
            // any value equal to the one before it, so a reset that converts to the same state
            // produces nothing new.
            return state;
        }
    }
}
