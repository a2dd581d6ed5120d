/*
 * Builds a Preferences stream from the event sink's ParametersChanged events. It logs every reply
 * and folds each reply's Parameters into an accumulated Preferences through the converter.
 */
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Reactive.Linq;

namespace BrabeZa.BrowserHelper.Services.Adapter.Prefs
{
    public class PreferencesProxy : IPreferencesProxy
    {
        public PreferencesProxy(
            ILogger<PreferencesProxy> logger,
            IAppServiceEventSink eventSink,
            IConverter converter)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            Preferences = Bind();
        }

        public IObservable<Preferences> Preferences { get; }

        private IObservable<Preferences> Bind()
        {
            var preferencesStream = Observable
                .FromEvent<GetParametersReply>(x => _eventSink.ParametersChanged += x,
                    x => _eventSink.ParametersChanged -= x);

            // This subscription is made during construction, so a handler stays attached and every
            // reply is logged even if no one subscribes to Preferences.
            preferencesStream.Subscribe(x =>
                _logger.LogDebug($"ParametersChanged: {x}"));

            // Scan starts from a new Preferences and calls GetPreferences(accumulated, parameters)
            // for each event, and the result becomes the next accumulated value. Nothing is
            // emitted before the first ParametersChanged event.
            return preferencesStream
                .Select(x => x.Parameters)
                .Scan(new Preferences(), _converter.GetPreferences);
        }

        private readonly ILogger<PreferencesProxy> _logger;
        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
    }
}
