/*
 * Maintains a merged snapshot of app parameters keyed by their oneof case. Bind turns
 * ParametersChanged events into partial updates, merges each into the accumulated set, and replays
 * the latest snapshot to subscribers. Writes go straight to the gRPC client. ObserveParameter
 * narrows the snapshot stream to one parameter's value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Shared.Linq;
using Google.Protobuf;

namespace BrabeZa.Client.Proteus.Adapter.Services.Parameters
{
    public class ParameterService : IParameterService
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<ParameterService>();
        private readonly IAppServiceEventSink _eventSink;
        private readonly IAppServiceClientFactory _clientFactory;

        /// <summary>
        /// A buffer of one means late subscribers immediately receive the latest merged snapshot.
        /// </summary>
        public ReplaySubject<IReadOnlyCollection<Parameter>> AllParameters { get; }
            = new ReplaySubject<IReadOnlyCollection<Parameter>>(1);
        
        public ParameterService(IAppServiceEventSink eventSink, IAppServiceClientFactory clientFactory)
        {
            _eventSink = eventSink;
            _clientFactory = clientFactory;
        }

        IObservable<IEnumerable<Parameter>> IParameterService.AllParameters => AllParameters;

        public void Bind()
        {
            // Nothing is emitted until Bind has been called and the first ParametersChanged event
            // arrives.
            Observable.FromEvent<GetParametersReply>(x => _eventSink.ParametersChanged += x,
                                                     x => _eventSink.ParametersChanged -= x)
                .Select(x => x.Parameters)
                .Do(x => Log.Debug($"Parameters changed: {x}"))
                .Scan(Enumerable.Empty<Parameter>(), (current, parameters) => UpdateParameters(current, parameters))
                .Select(x => x.ToList().AsReadOnly())
                .Subscribe(AllParameters);
        }

        public async Task SetParametersAsync(params Parameter[] parameters)
        {
            await _clientFactory.GetClient().SetParametersAsync(new SetParametersRequest{Parameters = {parameters}});
        }

        /// <summary>
        /// The new parameters are passed first, so for a shared ParameterCase the new value
        /// replaces the old one.
        /// </summary>
        private IEnumerable<Parameter> UpdateParameters(IEnumerable<Parameter> currentParams,
                                                        IEnumerable<Parameter> newParams) =>
            LinqExtensions.UnionBy(newParams, currentParams, x => x.ParameterCase);

    }

    public static class ParameterServiceExtensions
    {
        /// <summary>
        /// Maps the expression to a parameter case via ParameterConverter. Snapshots lacking that
        /// case are filtered out, the compiled expression extracts the value, and
        /// DistinctUntilChanged suppresses repeats caused by changes to other parameters.
        /// </summary>
        public static IObservable<T> ObserveParameter<T>(this IParameterService parameterService,
                                                         System.Linq.Expressions.Expression<Func<Parameter, T>> parameterExpression)
        {
            var parameterCase = ParameterConverter.GetCaseByParameter(parameterExpression);
            return parameterService.AllParameters
                .Select(x => x.FirstOrDefault(p => p.ParameterCase == parameterCase))
                .Where(x => x != null)
                .Select(parameterExpression.Compile())
                .DistinctUntilChanged();

        }
    }
}
