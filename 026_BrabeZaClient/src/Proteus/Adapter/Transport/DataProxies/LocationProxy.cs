/*
 * Turns VPN root, recent, favorite and smart location events into one stream of locations replies
 * built by the converter. It also keeps the latest VPN root and favorite countries in fields for
 * synchronous lookups. Bind runs once from the constructor: it sets up side subscriptions that
 * fill those fields and returns the combined stream that Locations wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class LocationProxy : ILocationProxy
    {
        private static readonly ILog Log = LogManager.GetLogger<LocationProxy>();

        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
        /// <summary>
        /// Holds the latest VPN root from VpnRootChanged. It stays null until the first event, and
        /// GetCountryIdByName then returns null.
        /// </summary>
        private VpnRoot _currentVpnRoot;
        private List<Country> _favoriteCountries;

        public LocationProxy(IAppServiceEventSink eventSink, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            Locations = new ValueObservable<BrabeZa.Client.Engine.Dto.GetLocationsReply>(Bind());
        }

        public IValueObservable<BrabeZa.Client.Engine.Dto.GetLocationsReply> Locations { get; }

        private IObservable<BrabeZa.Client.Engine.Dto.GetLocationsReply> Bind()
        {
            var vpnRootObservable = Observable.FromEvent<VpnRootReply>(x => _eventSink.VpnRootChanged += x, x => _eventSink.VpnRootChanged -= x);
            // This separate subscription keeps the field current from construction on, whether or
            // not anyone subscribes to Locations.
            vpnRootObservable
                .Do(x => Log.Debug($"VpnRootChanged: {x?.VpnRoot?.Continents} continents"))
                .Subscribe(x =>
                {
                    _currentVpnRoot = x.VpnRoot;
                });

            var recentLocationsObservable = Observable.FromEvent<GetRecentLocationsReply>(x => _eventSink.RecentLocationsChanged += x,
                    x => _eventSink.RecentLocationsChanged -= x)
                .Do(x => Log.Debug($"RecentLocationsChanged: {x?.Places?.Count} locations"));

            var smartLocationObservable = Observable.FromEvent<GetSmartLocationReply>(x => _eventSink.SmartLocationChanged += x,
                    x => _eventSink.SmartLocationChanged -= x)
                .Do(x => Log.Debug("Smart Location Changed: " + x.Location.Name));

            var favoriteLocationsObservable = Observable.FromEvent<GetFavoriteLocationsReply>(x => _eventSink.FavoriteLocationsChanged += x,
                x => _eventSink.FavoriteLocationsChanged -= x);
            favoriteLocationsObservable
                .Do(x => Log.Debug($"FavoriteLocationsChanged: {x?.Places?.Count} locations"))
                .Select((x) => x?.Places?.Where(place => place.Country != null).Select(place => place.Country).ToList())
                .Subscribe(x =>
                {
                    _favoriteCountries = x;
                });

            // CombineLatest emits nothing until each of the four events has fired at least once.
            // After that, any single event rebuilds the whole reply from the latest value of every
            // source.
            return vpnRootObservable
                .CombineLatest(recentLocationsObservable, favoriteLocationsObservable, smartLocationObservable)
                .Select(x => _converter.GetLocations(x.Item1.VpnRoot, x.Item2.Places, x.Item3.Places, x.Item4.Location));
        }

        public string GetCountryIdByName(string name)
        {
            // Flattens the countries of all continents and takes the first whose name equals the
            // argument exactly, as a case-sensitive ordinal comparison. It returns null when no
            // root has arrived yet or no country matches.
            var country = _currentVpnRoot?.Continents.SelectMany(x => x.Countries).FirstOrDefault(x => x.Name == name);
            return country?.Id;
        }

        public IEnumerable<string> GetFavoriteCountryNames()
        {
            return _favoriteCountries?.Select(x => x.Name) ?? Enumerable.Empty<string>();
        }
    }
}
