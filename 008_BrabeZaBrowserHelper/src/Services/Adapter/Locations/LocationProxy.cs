/*
 * Turns the app service's VPN root, recent, smart and current location events into two
 * observables, one for the location list and one for the current location, and answers country and
 * location lookups by code or id. Bind wires the event streams once from the constructor and keeps
 * the latest VPN root in a field that the country lookups read. RefreshLocations pushes into a
 * subject that makes the list recompute.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;

namespace BrabeZa.BrowserHelper.Services.Adapter.Locations
{
    public class LocationProxy : ILocationProxy, IDisposable
    {
        private readonly ILogger<LocationProxy> _logger;
        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
        private readonly IPreferencesProxy _preferencesProxy;
        private readonly IAppServiceClientFactory _appServiceClientFactory;
        
        // Relay to listen to to refresh locations on demand
        private readonly Subject<bool> _locationRefresh = new Subject<bool>();
        
        // Reference to the latest VPN root, needed for looking up countries by 
        // id or 2-letter code
        private VpnRoot? _currentVpnRoot;

        public LocationProxy(
            ILogger<LocationProxy> logger, 
            IAppServiceEventSink eventSink,
            IConverter converter,
            IPreferencesProxy preferencesProxy,
            IAppServiceClientFactory appServiceClientFactory)
        {
            // Every field must be set before Bind runs, because Bind subscribes to the sink at
            // once and its pipelines capture the converter, preferences and client factory.
            _logger = logger;
            _eventSink = eventSink;
            _converter = converter;
            _preferencesProxy = preferencesProxy;
            _appServiceClientFactory = appServiceClientFactory;
            (Locations, CurrentLocation) = Bind();
        }

        public IObservable<LocationData> Locations { get; }
        public IObservable<CurrentLocation> CurrentLocation { get; }
        
        public Place GetCountryByCode(string code)
        {
            _logger.LogInformation($"Getting country with country code \"{code}\"");

            // Searches every continent's countries and takes the first whose code matches ignoring
            // case, so "de" and "DE" both match. The id is null if no VPN root has arrived yet or
            // if nothing matches, and both cases throw below.
            var country = _currentVpnRoot?.Continents
                .SelectMany(c => c.Countries)
                .FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase))
                ?.Id;

            if (country == null)
            {
                throw new ArgumentException($"No country found for country code \"{code}\"", "code");
            }
            
            return new Place
            {
                Country = new Country
                {
                    Id = country
                }
            };
        }

        public Place GetCountryByLocationId(string locationId)
        {
            _logger.LogInformation($"Getting country with location id \"{locationId}\"");

            // The id is parsed as ulong, so "abc" or "-1" throw here before any search.
            if (!ulong.TryParse(locationId, out var id))
            {
                throw new ArgumentException($"Invalid location id {locationId}", "locationId");
            }

            // Picks the first country that has a location with the parsed id, e.g. "42" yields the
            // country that owns location 42.
            var country = _currentVpnRoot?.Continents
                .SelectMany(c => c.Countries)
                .FirstOrDefault(c => c.Locations.Any(l => l.Id == id))
                ?.Id;

            if (country == null)
            {
                throw new ArgumentException($"No country found for location id \"{locationId}\"", "locationId");
            }
            
            return new Place
            {
                Country = new Country
                {
                    Id = country
                }
            };
        }

        /// <summary>
        /// Only parses the id and wraps it. It is not checked against the VPN root, so any uint
        /// value (the contract's location id) yields a Place.
        /// </summary>
        public Place GetLocation(string locationId)
        {
            _logger.LogInformation($"Getting location with id \"{locationId}\"");
            
            if (!uint.TryParse(locationId, out var id))
            {
                throw new ArgumentException($"Invalid location id {locationId}", "locationId");
            }
            
            return new Place
            {
                Location = new AppService.Grpc.Location()
                {
                    Id = id
                }
            };
        }
        
        public void RefreshLocations()
        {
            // The value pushed is not read downstream; any emission makes the location list
            // recompute from the latest inputs. Once Dispose has run, the subject throws
            // ObjectDisposedException here.
            _locationRefresh.OnNext(true);
        }
        
        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _locationRefresh.Dispose();
            }
        }

        private (IObservable<LocationData>, IObservable<CurrentLocation>) Bind()
        {
            // Each stream adds a handler to the sink event when subscribed and removes it when
            // that subscription is disposed.
            var vpnRootChanged = Observable.FromEvent<VpnRootReply>(
                x => _eventSink.VpnRootChanged += x,
                x => _eventSink.VpnRootChanged -= x);

            // Subscribed eagerly, so the field follows the VPN root from construction onward
            // whether or not anyone subscribes to Locations. A reply with a null root sets it back
            // to null.
            vpnRootChanged
                .Do(x => _logger.LogDebug($"VpnRootChanged: {x.VpnRoot?.Continents} continents"))
                .Subscribe(x => _currentVpnRoot = x.VpnRoot);
            
            var recentLocationsChanged = Observable.FromEvent<GetRecentLocationsReply>(
                x => _eventSink.RecentLocationsChanged += x,
                x => _eventSink.RecentLocationsChanged -= x);
            
            var smartLocationChanged = Observable.FromEvent<GetSmartLocationReply>(
                x => _eventSink.SmartLocationChanged += x,
                x => _eventSink.SmartLocationChanged -= x);
            
            var currentLocationChanged = Observable.FromEvent<GetCurrentLocationReply>(
                x => _eventSink.CurrentLocationChanged += x,
                x => _eventSink.CurrentLocationChanged -= x);
            
            vpnRootChanged.Subscribe(x => _logger.LogDebug($"VpnRootChanged: {x.VpnRoot?.Continents?.Count} continents"));
            recentLocationsChanged.Subscribe(x => _logger.LogDebug($"RecentLocationsChanged: {x.Places.Count} locations"));
            smartLocationChanged.Subscribe(x => _logger.LogDebug($"SmartLocationChanged: {x.Location?.Name}"));
            currentLocationChanged.Subscribe(x => _logger.LogDebug($"CurrentLocationChanged: {x.Place}"));
            
            // CombineLatest waits until each input has emitted once, and StartWith(false) gives
            // the refresh relay a first value so the list appears without a refresh call. E.g.
            // once root, recent places, smart location and preferences have each arrived, the list
            // is built. Replies with a null root are dropped, which is why the root is
            // dereferenced with ! below.
            var locations = vpnRootChanged
                // When upstream VPN root changes, recent locations change, 
                // smart location changes, or the user requests a refresh of
                // the location list (to refresh recommendations), refresh
                // the current set of locations
                .CombineLatest(
                    recentLocationsChanged,
                    smartLocationChanged,
                    _preferencesProxy.Preferences,
                    _locationRefresh.StartWith(false))
                .Where(x => x.Item1.VpnRoot != null)
                .Select(x =>
                {
                    // Dip locations are fetched with a synchronous call on every emission, for
                    // every subscriber, since this pipeline is not shared.
                    var dipLocations = _appServiceClientFactory.GetClient()
                        .GetDipLocations(new Empty()).Locations;

                    return _converter.GetLocations(
                        x.Item1.VpnRoot!,
                        x.Item2.Places,
                        x.Item3.Location,
                        x.Item4.PreferredProtocol,
                        dipLocations);
                });
            
            // The smart location stands in as the current place only until the first current
            // location reply, and after that only those replies feed this stream. E.g. smart A
            // gives A, current B gives B, and a later smart C leaves B in place.
            var merged = Observable.Merge(
                smartLocationChanged.TakeUntil(currentLocationChanged).Select(x => new Place
                {
                    Location = x.Location
                }),
                currentLocationChanged.Select(x => x.Place));

            // Emits once root, place and smart location have each arrived, then again when any of
            // them changes, so a new smart location still re-runs the converter with the current
            // place.
            var currentLocation = vpnRootChanged
                .CombineLatest(merged, smartLocationChanged)
                .Select(x => _converter.GetCurrentLocation(x.Item1.VpnRoot, x.Item2, x.Item3.Location));

            return (locations, currentLocation);
        }
    }
}
