/*
 * Exposes the service's parameters as a stream of Preferences and sends changed preferences back
 * to the service. Incoming ParametersChanged replies are folded into a Preferences value and
 * pushed into a one-item replay subject from construction on. SetPreferences only sends a request,
 * so the local value changes only when a later parameters event arrives.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Proteus.Adapter.Errors;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class PreferencesProxy : IPreferencesProxy
    {
        private static readonly ILog Log = LogManager.GetLogger<PreferencesProxy>();

        private readonly IAppServiceClientFactory _clientFactory;
        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
        /// <summary>
        /// Replays the last Preferences to each new subscriber, so a late subscriber gets the
        /// current value at once.
        /// </summary>
        private readonly ReplaySubject<Preferences> _preferences = new ReplaySubject<Preferences>(1);

        public PreferencesProxy(IAppServiceClientFactory clientFactory, IAppServiceEventSink eventSink, IConverter converter)
        {
            if (clientFactory == null) throw new ArgumentNullException(nameof(clientFactory));

            _clientFactory = clientFactory;
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            // Subscribing here starts listening immediately, so no parameters event is missed
            // before the first consumer subscribes.
            ObservePreferences().Subscribe(_preferences);
            Preferences = new ValueObservable<Preferences>(_preferences);
        }

        public IValueObservable<Preferences> Preferences { get; }
        
        public void SetPreferences(Preferences preferences)
        {
            Log.Info("Setting new preferences");
            var client = _clientFactory.GetClient();
            if (client == null)
            {
                throw new Exception($"{nameof(AppServiceClientFactory)} returned null client");
            }

            // Converts the whole Preferences object to service parameters and sends them in one
            // request. A non-empty error message in the reply becomes an AppServiceException.
            var parameters = _converter.GetParameters(preferences);

            var result = client.SetParameters(new SetParametersRequest { Parameters = { parameters } });
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                throw new AppServiceException(result.ErrorMessage);
            }
        }

        private IObservable<Preferences> ObservePreferences()
        {
            // Scan starts from a default Preferences and lets the converter combine each reply's
            // parameters with the previous value. Each emitted value therefore depends on every
            // reply received so far.
            return Observable.FromEvent<GetParametersReply>(x => _eventSink.ParametersChanged += x, x => _eventSink.ParametersChanged -= x)
                .Select((x) => x.Parameters)
                .Scan(new Preferences(), _converter.GetPreferences)
                .Do(x => Log.Debug("Preferences changed: " + x.ToJson()));
        }
    }
}
