/*
 * Sends connect, disconnect and retry commands to the engine and exposes connection progress as a
 * stream. Connect copies the chosen location, may store it as the selected location, and builds
 * ConnectArgs from preferences and the location type. Progress events from the JSON-RPC listener
 * are subscribed to twice: once for debug logging and once to map them into OperationProgress
 * values.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class VpnService : IVpnService
    {
        private static readonly ILog Log = LogManager.GetLogger<VpnService>();
        private readonly IJsonRpcEngineService _engineService;
        private readonly ILocationsService _locationsService;
        private readonly IPreferencesService _prefsService;
        private readonly IEventAggregator _eventAggregator;

        public VpnService(IJsonRpcEventsListener listener, IJsonRpcEngineService engineService,
            ILocationsService locationsService, IPreferencesService prefsService,
            IEventAggregator eventAggregator)
        {
            _engineService = engineService;
            _locationsService = locationsService;
            _prefsService = prefsService;
            _eventAggregator = eventAggregator;

            listener.ListenTo<ConnectionProgressData>(x => x.Data.ConnectionProgressData) .Subscribe(x =>{
                Log.Debug(h => h("[ConnectionProgress]: Handling {0}", x.ToJson()));
            });

            // Each engine progress event becomes one OperationProgress carrying the same stage,
            // location and slow-attempt count.
            ConnectionProgress = listener.ListenTo<ConnectionProgressData>(x => x.Data.ConnectionProgressData)
                .Select(x => new OperationProgress {
                Percentage = (int) x.Progress,
                Stage = x.Stage,
                CurrentLocation = x.CurrentLocation,
                SlowConnectAttempts = x.SlowConnectAttempts
                }).CatchHandleIgnore();
        }

        public IObservable<OperationProgress> ConnectionProgress { get; }

        public void Connect(Location selectedLocation, bool recommendedOnly = false,
            bool changeLocation = false, bool auto = false)
        {
            // Connect fails early when the location has no Id, before anything is stored or sent.
            Guard.NotNull(() => selectedLocation.Id, selectedLocation.Id);
            var location = new Location(selectedLocation.Id);
            // Copy props except the id prop.
            location.ClonePropertiesFrom(selectedLocation);

            // We want Engine to remember some of the selected locations.
            if (!changeLocation)
            {
                // A location change while connected does not replace the stored selected location.
                _locationsService.SelectedLocation = location;
            }

            var args = new ConnectArgs
            {
                Protocol = GetProtocolString(_prefsService.Preferences.Protocol),
                RecommendedOnly = recommendedOnly,
                IsDefault = _locationsService.DefaultLocation != null && location.Id == _locationsService.DefaultLocation.Id,
                ChangeConnectedLocation = changeLocation,
                IsAutoConnect = auto
            };

            // Automatic locations are sent by Id and physical ones by country only; virtual ones
            // throw before the engine is called, and other types send neither field.
            switch (selectedLocation.LocationType)
            {
                case LocationType.Automatic:
                    args.Id = selectedLocation.Id;
                    break;
                case LocationType.Physical:
                    args.Country = selectedLocation.GeoLocation.Country;
                    break;
                case LocationType.Virtual:
                    throw new ArgumentException(
                        "Can't connect to the region '{0}'; please select a country or a city to connect to."
                            .Fmt(selectedLocation.GeoLocation.Region), nameof(selectedLocation));
            }

            _engineService.Connect(args);
        }

        public void Disconnect()
        {
            _engineService.Disconnect();
            // Only this path publishes DisconnectRequestedEvent on the UI thread;
            // DisconnectAndQuit just tells the engine to disconnect.
            _eventAggregator.PublishOnUIThread(new DisconnectRequestedEvent());
        }

        public void DisconnectAndQuit()
        {
            _engineService.Disconnect();
        }

        public void RetryConnect()
        {
            _engineService.RetryConnect();
        }

        internal static string GetProtocolString(VpnProtocol protocol)
        {
            // None becomes null so no protocol is sent; any other member is sent as its lowercased
            // name.
            return protocol != VpnProtocol.None ? protocol.ToString().ToLower() : null;
        }
    }
}
