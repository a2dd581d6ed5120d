/*
 * Keeps a client-side cache of VPN locations fetched from the engine over JSON-RPC. The cache is
 * exposed as protocol-filtered, unfiltered, recommended, recent and region-grouped lists that load
 * lazily on first read. Every list getter goes through SafelyLoadLocations, which takes a shared
 * lock and calls LoadLocations to rebuild all cached fields together before raising change
 * notifications. The constructor wires events. Protocol preference and cluster updates force a
 * reload, and engine selection events set SelectedLocation. Smart-location events apply a new
 * default at once when disconnected, or hold it for UpdateSmartLocation otherwise. A changed
 * default is pushed to the engine's selection only when the user's selection was tracking the old
 * default and the app is NotConnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using BrabeZa.Utils.Disposables;
using Location = BrabeZa.Client.Engine.Services.Location;
using Place = BrabeZa.AppService.Grpc.Place;
using Preferences = BrabeZa.Client.Engine.Preferences;

namespace BrabeZa.Client.EngineProxy.Services
{
    public partial class LocationsService : NotifyPropertyChangedBase, ILocationsService
    {
        private static readonly ILog Log = LogManager.GetLogger<LocationsService>();

        /// <summary>
        /// Static, so every instance shares it; it serializes LoadLocations, recent-location
        /// updates and the clearing done in ForceReloadLocations.
        /// </summary>
        private static readonly object _locationsSyncRoot = new object();

        /// <summary>
        /// The preference and cluster-update subscriptions are registered here through
        /// DeferredDispose.
        /// </summary>
        private readonly DisposableHelper _disposable = new DisposableHelper();

        private readonly IJsonRpcEngineService _engineService;

        private readonly IPreferencesService _prefs;

        private readonly ILocationLanguageService _locationLanguageService;

        /// <summary>
        /// Locations from the last load that support the preferred protocol; null until a load
        /// succeeds, and nulled again when a forced reload fails.
        /// </summary>
        private IEnumerable<Location> _allLocations;

        /// <summary>
        /// Either the engine default, when it supports the protocol, or a copy of the first
        /// suitable recommended location; written under _locker.
        /// </summary>
        private Location _defaultLocation;

        /// <summary>
        /// Country names loaded from the "favoriteCountries" custom property; LoadLocations uses
        /// them to flag country group nodes as favorites.
        /// </summary>
        private List<string> _favoriteCountries = new List<string>();

        /// <summary>
        /// Maps Id to mapped location for every location in the last reply, regardless of protocol;
        /// SliceLocations and speed-test progress resolve ids through it.
        /// </summary>
        private Dictionary<string, Location> _unfilteredLocationsLookup;

        private List<Location> _recentLocations;

        private List<Location> _recommendedLocations;

        /// <summary>
        /// Top-level region groups built by LoadLocations and exposed as RootLocations.
        /// </summary>
        private List<Location> _regions;

        /// <summary>
        /// Set when an empty location list forced the protocol back to Automatic, so a later
        /// cluster update can raise SwitchedBackToAutomatic once locations exist.
        /// </summary>
        private bool _switchingBackToAuto;

        private IEnumerable<Location> _allUnfilteredLocations;

        private Location _selectedLocation;

        /// <summary>
        /// Last status received from the core service; decides whether a default change is pushed
        /// to the engine now or deferred.
        /// </summary>
        private ApplicationStatus _currentStatus;

        /// <summary>
        /// Set when the default changed while the selection tracked it but the app was not
        /// NotConnected; the next NotConnected status replays the sync.
        /// </summary>
        private bool _waitingForNotConnectedToSetNewSmartLocation;

        /// <summary>
        /// Snapshot of the default taken at Connecting, so the deferred sync compares against the
        /// default from before the connection.
        /// </summary>
        private Engine.Services.Location _previousDefaultLocationBeforeConnect;

        /// <summary>
        /// Set with _newDefaultLocation when a smart-location change arrives while connected or
        /// when the status call failed; UpdateSmartLocation consumes both.
        /// </summary>
        private bool _shouldUpdateDefaultLocation;

        private Location _newDefaultLocation;

        /// <summary>
        /// Stores dependencies and wires subscriptions; the first load happens when the preference
        /// observable first emits or when any list property is read.
        /// </summary>
        public LocationsService(
            IJsonRpcEventsListener listener, IJsonRpcEngineService engineService,
            IApplicationCoreService coreService,
            IPreferencesService prefs,
            ILocationLanguageService locationLanguageService)
        {
            _engineService = engineService;
            _prefs = prefs;
            _locationLanguageService = locationLanguageService;
            // Captured by the lambda, so only the first emission forces a reload; later protocol
            // changes do not reload through this subscription.
            var needsForceReload = true;
            _prefs.ObserveProperty(x => x.Preferences)
                .DistinctUntilChanged(p => p?.Protocol)
                .Subscribe(_ =>
                {
                    if (needsForceReload)
                    {
                        ForceReloadLocations();
                        needsForceReload = false;
                    }
                })
                .DeferredDispose(_disposable);

            // Not added to _disposable; keeps _currentStatus current for
            // SyncSmartLocationWithSelectedLocation.
            coreService.StatusChanges.Subscribe(x =>
            {
                _currentStatus = x.Status;
                if (_currentStatus == ApplicationStatus.Connecting)
                {
                    _previousDefaultLocationBeforeConnect = DefaultLocation;
                }

                if (_currentStatus == ApplicationStatus.NotConnected && _waitingForNotConnectedToSetNewSmartLocation)
                {
                    Log.Debug("Observing; status is NotConnected and waitingForNotConnectedToSetNewSmartLocation is true");
                    // Replays the sync deferred while connected, comparing the pre-connect default
                    // with the current one.
                    SyncSmartLocationWithSelectedLocation(_previousDefaultLocationBeforeConnect, DefaultLocation);
                }
            });

            listener.ListenTo("SelectedLocationChanged").Subscribe(u =>
            {
                // Reading RootLocations may itself trigger a load; if the list is still null the
                // event is ignored.
                if (RootLocations == null)
                {
                    return;
                }

                var newSelectedLocation = u.SelectedLocationChangedData.Place;
                var isCountry = newSelectedLocation.Country != null;

                // Country places are ignored; only cluster and dedicated-IP places change the
                // selection.
                if (isCountry)
                {
                    return;
                }

                var location = newSelectedLocation.Location;

                // The Id comes from the cluster location, else from the dedicated IP's location,
                // else 0; for example Location.Id 42 matches a tree entry whose string Id is "42".
                var selectedLocationId = location?.Id ?? newSelectedLocation.DipLocation?.Location?.Id ?? default(ulong);

                // The region tree is flattened through Children, and entries sharing an Id keep
                // only the first occurrence.
                var allLocations = RootLocations.Flatten(v => v.Children).GroupBy(p => p.Id).Select(g => g.First());

                if (newSelectedLocation.DipLocation == null)
                {
                    // When nothing matches, SelectedLocation becomes null.
                    SelectedLocation = allLocations
                        .FirstOrDefault(v => v.Id == selectedLocationId.ToString()
                                             && isCountry == (v.LocationType == LocationType.Country));
                }
                else
                {
                    // Dedicated-IP places are rebuilt as new DipLocation objects rather than
                    // matched against the tree.
                    SelectedLocation = ToDipLocation(newSelectedLocation);
                }
            });

            listener.ListenTo("SmartLocationChanged").Subscribe(u =>
            {
                try
                {
                    if (AllLocations == null)
                    {
                        return;
                    }

                    var loc = u.SmartLocationChangedData.SmartLocation;
                    // Matches the engine's cluster id against protocol-filtered locations only, so
                    // a smart location outside the current protocol is ignored.
                    _newDefaultLocation = AllLocations.FirstOrDefault(x => x.Id == loc.ClusterID);

                    if (_newDefaultLocation == null)
                    {
                        return;
                    }

                    // An unchanged default needs no update.
                    if (DefaultLocation != null && _newDefaultLocation.Id == DefaultLocation.Id)
                    {
                        return;
                    }

                    // Stays null if GetStatus throws; null is not treated as disconnected, so the
                    // update is deferred exactly as when connected.
                    bool? connected = default(bool?);
                    try
                    {
                        var reply = _engineService.GetStatus();
                        connected = reply.Info.Connected;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error getting status from engine, delaying updating default location", ex);
                    }

                    // if you're disconnected, update the default location
                    if (connected == false)
                    {
                        // The setter syncs the user's selection against the old default before
                        // storing the new one.
                        DefaultLocation = _newDefaultLocation;

                        Log.Debug("Forcing location update with smart location change");
                        // A full reload follows; LoadLocations then recomputes _defaultLocation
                        // from the engine reply, which can replace the value just set.
                        SafelyLoadLocations(() => true);
                    }
                    else
                    {
                        // Deferred until UpdateSmartLocation is called.
                        _shouldUpdateDefaultLocation = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error updating smart location", ex);
                }
            });
            var speedTestProgressData = listener.ListenTo<SpeedTestProgressData>(x => x.Data.SpeedTestProgressData);
            var speedTestFinished = listener.ListenTo("SpeedTestFinished")
                .Select(x => new SpeedTestFinished());
            // Merges per-location progress items with plain finished markers into one stream of
            // SpeedTestStatus.
            SpeedTestStatuses = Observable.Merge<SpeedTestStatus>(
                speedTestProgressData.Select(
                        x =>
                        {
                            // Progress for an Id not in the last load, or before any load, is
                            // skipped. The CatchHandleIgnore below logs other errors and ends this
                            // progress stream while finished events keep flowing.
                            var lookup = _unfilteredLocationsLookup;
                            if (lookup == null || !lookup.TryGetValue(x.Location, out var location))
                            {
                                return null;
                            }

                            var test = SpeedTestType.Unknown;
                            // Only the two Finished states mark a test complete; the running
                            // states report partial progress.
                            var isTestCompleted = x.State == SpeedTestState.LatencyTestsFinished
                                                  || x.State == SpeedTestState.DownloadTestsFinished;
                            // Any other state leaves the type Unknown but still emits a progress
                            // item.
                            switch (x.State)
                            {
                                case SpeedTestState.RunningLatencyTests:
                                case SpeedTestState.LatencyTestsFinished:
                                    test = SpeedTestType.Latency;
                                    break;
                                case SpeedTestState.RunningDownloadTests:
                                case SpeedTestState.DownloadTestsFinished:
                                    test = SpeedTestType.Download;
                                    break;
                            }

                            // The engine latency is multiplied by 1000, so 0.045 becomes 45.
                            return new SpeedTestLocationProgress(location,
                                test,
                                x.Progress, x.DownloadSpeed,
                                x.Latency * 1000, // in ms
                                x.SpeedIndex,
                                isTestCompleted);
                        })
                    .Where(x => x != null)
                    .CatchHandleIgnore(x => { Log.Error(_ => _("[SpeedTestStatuses]: Ignoring exception"), x); }),
                speedTestFinished);

            // every time the clusters are updated, reload the locations
            listener.ListenTo("VPNClustersUpdated")
                .Select(_ => _prefs.ObserveProperty(x => x.Preferences).FirstAsync(x => x != null))
                .Switch()
                .Subscribe(_ =>
                {
                    Log.Debug(
                        "VPNClustersUpdated event detected - reloading locations");

                    // Reloads first so that CheckLocationsForSelectedProtocol inspects the new
                    // list; the Switch above waits for non-null preferences, and a newer cluster
                    // event cancels a pending wait.
                    ForceReloadLocations();
                    CheckLocationsForSelectedProtocol();
                })
                .DeferredDispose(_disposable);

            // Every time they connect, update recent locations for the new protocol
            coreService.StatusChanges
                .Where(x => x.Status == ApplicationStatus.Connected)
                .ObserveOn(Scheduler.Default)
                .Subscribe(_ => { UpdateRecentLocations(); });

            // Enforce a default on recent locations

            this.ObserveProperty(x => x.RecentLocations)
                .Where(x => x != null)
                .Subscribe(recentLocs =>
                {
                    // An existing selection is never overridden; an empty one takes the most
                    // recent location, falling back to the default when the recent list is empty.
                    if (SelectedLocation != null)
                    {
                        return;
                    }

                    if (recentLocs.Count > 0)
                    {
                        SelectedLocation = recentLocs.FirstOrDefault();
                    }
                    else if (DefaultLocation != null)
                    {
                        SelectedLocation = DefaultLocation;
                    }
                });
        }

        /// <summary>
        /// Raised by CheckLocationsForSelectedProtocol once locations reappear after the protocol
        /// was forced back to Automatic.
        /// </summary>
        public event EventHandler SwitchedBackToAutomatic;

        /// <summary>
        /// Builds a dedicated-IP location from the place's DipLocation, using its location id, IP,
        /// icon path and name; the result is never marked default.
        /// </summary>
        private Location ToDipLocation(Place newSelectedLocation)
        {
            return new DipLocation
            {
                Id = newSelectedLocation.DipLocation?.Location.Id.ToString(),
                Ip = newSelectedLocation.DipLocation?.Ip,
                Flag = newSelectedLocation.DipLocation?.Location.IconPath,
                LocalizedName = newSelectedLocation.DipLocation?.Location.Name,
                Name = newSelectedLocation.DipLocation?.Location.Name,
                IsDefault = false
            };
        }

        /// <summary>
        /// Assigned once in the constructor.
        /// </summary>
        public IObservable<SpeedTestStatus> SpeedTestStatuses { get; private set; }

        /// <summary>
        /// Reading may block on a full load while the cache is null; the setter only stores the
        /// value and raises a change notification.
        /// </summary>
        public IEnumerable<Location> AllLocations
        {
            get
            {
                // The predicate is checked both before and inside the lock, so concurrent readers
                // trigger a single load.
                SafelyLoadLocations(() => _allLocations == null);
                return _allLocations;
            }
            set
            {
                this.SetProperty(ref _allLocations, value);
            }
        }

        public IEnumerable<Location> AllUnfilteredLocations
        {
            get
            {
                SafelyLoadLocations(() => _allUnfilteredLocations == null);
                return _allUnfilteredLocations;
            }
            set
            {
                this.SetProperty(ref _allUnfilteredLocations, value);
            }
        }

        /// <summary>
        /// Its private setter is used when SafelyUpdateRecentLocations replaces the list.
        /// </summary>
        public List<Location> RecentLocations
        {
            get
            {
                SafelyLoadLocations(() => _recentLocations == null);
                return _recentLocations;
            }

            private set
            {
                this.SetProperty(ref _recentLocations, value);
            }
        }

        public List<Location> RecommendedLocations
        {
            get
            {
                SafelyLoadLocations(() => _recommendedLocations == null);
                return _recommendedLocations;
            }
            set
            {
                this.SetProperty(ref _recommendedLocations, value);
            }
        }

        /// <summary>
        /// Region groups whose children are country groups or, for one-cluster countries, the
        /// clusters themselves.
        /// </summary>
        public List<Location> RootLocations
        {
            get
            {
                SafelyLoadLocations(() => _regions == null);
                return _regions;
            }
            private set
            {
                this.SetProperty(ref _regions, value);
            }
        }

        /// <summary>
        /// Returns null when the status call fails, after logging the error.
        /// </summary>
        public DateTime? GetLastSpeedTestStartTime()
        {
            try
            {
                var status = _engineService.GetStatus();
                return status.Info.LastSpeedtestTime;
            }
            catch (Exception e)
            {
                Log.Error(_ => _("GetLastSpeedTestStartTime: Failed to get last speed test time"), e);
            }

            return null;
        }

        /// <summary>
        /// Takes the same lock as full loads, so the recent list is not replaced while a load is
        /// rebuilding the caches.
        /// </summary>
        public void UpdateRecentLocations(bool useProtocolFilter = true)
        {
            lock (_locationsSyncRoot)
            {
                SafelyUpdateRecentLocations(useProtocolFilter);
            }
        }

        /// <summary>
        /// Engine errors are logged and leave RecentLocations unchanged; an empty recent list from
        /// the engine also keeps the old list.
        /// </summary>
        private void SafelyUpdateRecentLocations(bool useProtocolFilter = true)
        {
            GetLocationsReply reply = null;
            try
            {
                Log.Debug("Updating recent locations");
                reply = _engineService.GetLocations();
            }
            catch (XvEngineException e)
            {
                if (e.ErrCode == XvEngineErrorCodes.ErrNotActivated)
                {
                    Log.Info(_ => _("LoadLocations: Engine says not activated, returning"), e);
                }
                else
                {
                    Log.Error(_ => _("LoadLocations: Failed to load locations"), e);
                }
            }
            catch (Exception e)
            {
                Log.Error(_ => _("LoadLocations: Failed to load locations"), e);
            }

            if (reply == null)
            {
                return;
            }

            var recentLocationsList = reply.RecentLocations;
            if (recentLocationsList != null && recentLocationsList.Count > 0)
            {
                List<Location> newLocationsList;
                //Handling issue PF-2020
                if (useProtocolFilter)
                {
                    // Resolves through the lookup from the last full load, so recent clusters
                    // absent there are dropped and dedicated-IP entries are rebuilt.
                    newLocationsList = SliceLocations(reply.RecentLocations);
                }
                else
                {
                    // Without the filter, recent clusters come from the reply's full location list
                    // by RecentLocationsIds and are mapped afresh; dedicated-IP entries are
                    // appended after them.
                    var nonRetiredCategory = reply.Locations.Where(x => reply.RecentLocationsIds.Contains(x.Id));

                    //If there is Dip location, add from reply.RecentLocations
                    var dipCategory = reply.RecentLocations.Where(x => x.DipLocation != null)
                        .Select(ToDipLocation).ToList();

                    newLocationsList = nonRetiredCategory.ToList().Select(MapToLocation).ToList();

                    newLocationsList.AddRange(dipCategory);
                }

                RecentLocations = newLocationsList;
            }
        }

        /// <summary>
        /// Passes both arguments to the engine unchanged.
        /// </summary>
        public void RunSpeedTest(string region = null, bool recommendedOnly = false)
        {
            var args = new RunSpeedTestArgs { Region = region, RecommendedOnly = recommendedOnly };
            _engineService.RunSpeedTest(args);
        }

        public void StopSpeedTest()
        {
            _engineService.StopSpeedTest();
        }

        /// <summary>
        /// Sets the flag locally at once, on the given object and on the matching tree node, then
        /// sends it to the engine on a thread-pool task; engine errors surface only through the
        /// returned task.
        /// </summary>
        public Task FavoriteLocationAsync(Location location, bool favorite)
        {
            if (RootLocations != null)
            {
                // SingleOrDefault requires at most one node in the flattened tree with this Id and
                // throws otherwise.
                var matchingModeledLocation = RootLocations.Flatten(v => v.Children)
                        .SingleOrDefault(x => x.Id == location.Id);
                if (matchingModeledLocation != null)
                {
                    matchingModeledLocation.IsFavorite = favorite;
                }
            }

            location.IsFavorite = favorite;

            return Task.Run(() =>
            {
                var args = new FavoriteLocationArgs
                {
                    Favorite = favorite,
                    IsCountry = location.LocationType == LocationType.Country,
                    Id = location.Id
                };

                _engineService.FavoriteLocation(args);
            });
        }

        /// <summary>
        /// Callers hold _locationsSyncRoot. Returns false without touching the caches when
        /// preferences are missing or the engine call fails; otherwise rebuilds every cache field
        /// and notifies.
        /// </summary>
        private bool LoadLocations()
        {
            if (_prefs.Preferences == null)
            {
                Log.Warn("No preferences set");
                return false;
            }

            GetLocationsReply reply;
            try
            {
                Log.Debug($"Loading locations for {_prefs?.Preferences?.Protocol}");
                reply = _engineService.GetLocations();
            }
            catch (XvEngineException e)
            {
                if (e.ErrCode == XvEngineErrorCodes.ErrNotActivated)
                {
                    Log.Info(_ => _("LoadLocations: Engine says not activated, returning"), e);
                }
                else
                {
                    Log.Error(_ => _("LoadLocations: Failed to load locations"), e);
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Error(_ => _("LoadLocations: Failed to load locations"), e);
                return false;
            }

            var currentLocs = new List<Location>();
            var unfilteredLocations = new List<Location>();
            Location defaultLocation = null;
            IList<string> recommendedLocationsIds = null;

            var protocol = GetProtocol();
            // A null reply or location list leaves every list empty, not null.
            if (reply?.Locations != null)
            {
                unfilteredLocations = reply.Locations.Select(MapToLocation).ToList();
                // Everything is mapped for the lookup, but only locations supporting the current
                // protocol reach AllLocations and the region tree.
                currentLocs = unfilteredLocations.Where(x => x.SupportsProtocol(protocol)).ToList();
                if (reply.DefaultLocation != null)
                {
                    var defaultloc = MapToLocation(reply.DefaultLocation);
                    defaultloc.IsDefault = true;

                    // An engine default that does not support the protocol is discarded, and the
                    // recommended fallback below is used instead.
                    if (defaultloc.SupportsProtocol(protocol))
                    {
                        defaultLocation = defaultloc;
                    }
                }
                recommendedLocationsIds = reply.RecommendedLocationIds;
            }

            Log.Info($"LoadLocations: Loaded {currentLocs.Count} locations for {_prefs?.Preferences?.Protocol} protocol.");

            if (_prefs?.Custom != null)
            {
                _prefs.Custom.LoadCustomProperty("favoriteCountries", out List<string> favorites);
                // A missing property yields an empty list, so no country is flagged favorite.
                _favoriteCountries = favorites ?? new List<string>();
            }

            // Duplicate Ids make ToDictionary throw; the exception reaches SafelyLoadLocations,
            // which logs it, and the earlier caches stay in place.
            _unfilteredLocationsLookup = unfilteredLocations.ToDictionary(l => l.Id, l => l);

            // The first level groups filtered locations by country code, country and region,
            // ignoring city; three clusters in one country become one Country node with three
            // children.
            var regionLocs =
            (
                currentLocs.GroupBy(l => new GeoLocationInfo(null, l.GeoLocation?.CountryCode, l.GeoLocation?.Country, l.GeoLocation?.Region))
                .Select(g => new ParentPseudoLocation(g.Key.Country, g.Key, g)
                {
                    LocationType = LocationType.Country,
                    LocalizedName = _locationLanguageService.GetLocationName(g.Key.Country),
                    IsFavorite = _favoriteCountries.Contains(g.Key.Country),
                })
            ).Select(l =>
                {
                    // A country with a single cluster is replaced by that cluster, so a one-city
                    // country appears directly under its region.
                    if (l.Children?.Count == 1)
                    {
                        return l.Children.First();
                    }

                    return l;
                }
            );

            var regionsList = regionLocs.ToList();

            // The second level groups those nodes by region only; GeoLocation is never null here,
            // because both MapToLocation and the pseudo-location constructor set it.
            var regions = regionsList.GroupBy(l => new GeoLocationInfo(null, null, null, l.GeoLocation.Region))
                .Select(g => new ParentPseudoLocation(g.Key.Region, g.Key, g)
                {
                    LocationType = LocationType.Region,
                    LocalizedName = _locationLanguageService.GetLocationName(g.Key.Region),
                }).Cast<Location>().ToList();
            var locRegions = regions;

            Log.Info(h => h("LoadLocations: Locations grouped into {0} regions.", regions.Count));

            // Recommended locations keep the engine's order, and ids missing from the lookup are
            // skipped.
            var recommendedLocations = SliceLocations(recommendedLocationsIds);

            Log.Info(
                h =>
                    h(
                        "RecommendedLocations count is {0} ",
                        recommendedLocations == null ? "null" : recommendedLocations.Count.ToString()));
            var recentLocations = SliceLocations(reply?.RecentLocations);

            Log.Info(
                h =>
                    h(
                        "RecentLocations count is {0} ",
                        recentLocations == null ? "null" : recentLocations.Count.ToString()));

            if (defaultLocation == null)
            {
                Log.Info("Default will be choosen as first element of RecommendedLocations");
                var defaultServer = recommendedLocations.FirstOrDefault(x => x.SupportsProtocol(protocol));
                if (defaultServer == null)
                {
                    // When no recommended location supports the current protocol, one supporting
                    // Automatic is tried.
                    defaultServer = recommendedLocations.FirstOrDefault(x => x.SupportsProtocol(VpnProtocol.Automatic));
                }

                if (defaultServer != null)
                {
                    // A new Location is used, so setting IsDefault does not touch the instance
                    // shared with the lookup and lists.
                    var defaultServerClearContainer = new Location(defaultServer.Id);
                    defaultServerClearContainer.ClonePropertiesFrom(defaultServer);
                    defaultServerClearContainer.IsDefault = true;
                    defaultServer = defaultServerClearContainer;
                }
                else
                {
                    Log.Warn("Default location is null. Application might not be initialized");
                }

                defaultLocation = defaultServer;
            }

            // _locker pairs with the DefaultLocation setter; the old default is synced against the
            // new one before the field is replaced.
            lock (_locker)
            {
                SyncSmartLocationWithSelectedLocation(_defaultLocation, defaultLocation);
                _defaultLocation = defaultLocation;
            }

            if (_defaultLocation != null)
            {
                Log.Info("DefaultLocation is " + _defaultLocation.Name);
            }

            // Fields are written directly and notifications are raised only after all are set, so
            // a handler reacting to one change reads lists from the same load.
            _allUnfilteredLocations = unfilteredLocations;
            _allLocations = currentLocs;
            _recommendedLocations = recommendedLocations;
            _recentLocations = recentLocations;
            _regions = locRegions;

            Log.Debug("Sending property change notifications");
            NotifyOfPropertyChange(nameof(DefaultLocation));
            NotifyOfPropertyChange(nameof(AllUnfilteredLocations));
            NotifyOfPropertyChange(nameof(AllLocations));
            NotifyOfPropertyChange(nameof(RecommendedLocations));
            NotifyOfPropertyChange(nameof(RecentLocations));
            NotifyOfPropertyChange(nameof(RootLocations));

            Log.Debug("LoadLocations: Update complete");
            return true;
        }

        /// <summary>
        /// Falls back to Automatic when no preferences are set.
        /// </summary>
        private VpnProtocol GetProtocol()
        {
            return _prefs.Preferences?.Protocol ?? VpnProtocol.Automatic;
        }

        /// <summary>
        /// With a specific protocol and no locations at all, preferences revert to Automatic and
        /// the flag is set. Under Automatic with the flag set, the event fires once locations exist
        /// and the flag clears.
        /// </summary>
        private void CheckLocationsForSelectedProtocol()
        {
            if (GetProtocol() != VpnProtocol.Automatic)
            {
                if (!AllUnfilteredLocations.Any())
                {
                    Log.Debug($"No locations found for {_prefs.Preferences.Protocol} - forcing back to automatic");
                    var prefs = Preferences.CloneFrom(_prefs.Preferences);
                    prefs.Protocol = VpnProtocol.Automatic;
                    _prefs.SetPreferences(prefs);
                    _switchingBackToAuto = true;
                }
            }
            else if (_switchingBackToAuto)
            {
                if (AllUnfilteredLocations != null && AllUnfilteredLocations.Any())
                {
                    Log.Debug($"Switch back to auto has completed, and we have {AllUnfilteredLocations?.Count()} locations loaded.");
                    SwitchedBackToAutomatic?.Invoke(this, new EventArgs());
                    _switchingBackToAuto = false;
                }
            }
        }

        /// <summary>
        /// Every mapped location is a Cluster; its localized name is looked up by the engine's
        /// name.
        /// </summary>
        private Location MapToLocation(Engine.Dto.Location dto)
        {
            var loc = Location.CreateLocation(dto.Id);
            loc.IsFavorite = dto.Favorite;
            loc.Name = dto.Name;
            loc.LocalizedName = _locationLanguageService.GetLocationName(dto.Name);
            loc.IsRecommended = dto.Recommended;
            loc.GeoLocation = new GeoLocationInfo(dto.City, dto.CountryCode, dto.Country, dto.Region);
            loc.Flag = dto.Icon;

            loc.LocationType = LocationType.Cluster;

            loc.Network.Latency = dto.Latency;
            loc.Network.DownloadSpeed = dto.DownloadSpeed;
            loc.Network.SpeedIndex = dto.SpeedIndex;

            loc.SortOrder = dto.SortOrder;

            return loc;
        }

        /// <summary>
        /// Double-checked load: loadWhen runs before and after taking the lock, so a load finished
        /// by another thread meanwhile is not repeated. Returns LoadLocations' result, or true when
        /// no load was needed.
        /// </summary>
        public bool SafelyLoadLocations(Func<bool> loadWhen)
        {
            var locationsLoaded = true;
            try
            {
                if (loadWhen())
                {
                    Log.Debug("SafelyLoadLocations: Attempting to load locations");
                    lock (_locationsSyncRoot)
                    {
                        if (loadWhen())
                        {
                            locationsLoaded = LoadLocations();
                        }
                        else
                        {
                            Log.Debug("SafelyLoadLocations: Locations already loaded");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("SafelyLoadLocations has error : {0}", e.ToString());
            }

            return locationsLoaded;
        }

        /// <summary>
        /// Resolves places in input order. Clusters absent from the last load are dropped,
        /// dedicated-IP places become new DipLocation objects, and other places are skipped.
        /// Returns an empty list before any load.
        /// </summary>
        private List<Location> SliceLocations(IEnumerable<Place> places)
        {
            if (places == null || _unfilteredLocationsLookup == null)
            {
                return new List<Location>();
            }

            var locations = new List<Location>();
            foreach (var place in places)
            {
                if (place.Location != null)
                {
                    if (_unfilteredLocationsLookup.TryGetValue(place.Location.Id.ToString(), out var location))
                    {
                        locations.Add(location);
                    }
                }
                else if (place.DipLocation != null)
                {
                    locations.Add((ToDipLocation(place)));
                }
            }

            return locations;
        }

        /// <summary>
        /// The same for location ids: ids not in the last load are skipped; order follows the input.
        /// </summary>
        private List<Location> SliceLocations(IEnumerable<string> locationIds)
        {
            if (locationIds == null || _unfilteredLocationsLookup == null)
            {
                return new List<Location>();
            }

            return locationIds.Where(_unfilteredLocationsLookup.ContainsKey)
                              .Select(id => _unfilteredLocationsLookup[id])
                              .ToList();
        }

        /// <summary>
        /// Acts only when the names differ and the selection has the previous default's name,
        /// meaning it was following the default. It pushes at once when NotConnected; otherwise it
        /// sets the flag for the status handler.
        /// </summary>
        private void SyncSmartLocationWithSelectedLocation(Location previousDefaultLocation, Location newLocation)
        {
            if (newLocation != null && previousDefaultLocation != null &&
                            previousDefaultLocation.Name != newLocation.Name
                            && previousDefaultLocation != null && SelectedLocation != null
                            && previousDefaultLocation.Name == SelectedLocation.Name)
            {
                Log.DebugFormat("SyncSmartLocationWithSelectedLocation; status is {0}, new loc is {1}",
                    _currentStatus.ToString(), newLocation != null ? newLocation.Name : "null");
                if (_currentStatus == ApplicationStatus.NotConnected)
                {
                    SetSelectedLocation(newLocation);
                    _waitingForNotConnectedToSetNewSmartLocation = false;
                }
                else
                {
                    _waitingForNotConnectedToSetNewSmartLocation = true;
                }
            }
        }

        /// <summary>
        /// The setter syncs the selection before the field changes, so the sync compares the old
        /// default with the new value.
        /// </summary>
        public Location DefaultLocation
        {
            get
            {
                return _defaultLocation;
            }
            set
            {
                lock (_locker)
                {
                    SyncSmartLocationWithSelectedLocation(_defaultLocation, value);
                    this.SetProperty(ref _defaultLocation, value);
                }
            }
        }

        /// <summary>
        /// Setting this only updates local state and notifies; it does not call the engine.
        /// </summary>
        public Location SelectedLocation
        {
            get
            {
                return _selectedLocation;
            }
            set
            {
                this.SetProperty(ref _selectedLocation, value);
            }
        }

        /// <summary>
        /// Static, so shared by every instance like _locationsSyncRoot.
        /// </summary>
        private static object _locker = new object();

        /// <summary>
        /// On failure, the list properties and the default are nulled so that the next read of a
        /// nulled list property retries the load.
        /// </summary>
        private void ForceReloadLocations()
        {
            Log.Debug("Forcing locations to be reloaded");
            var success = SafelyLoadLocations(() => true);
            if (!success)
            {
                Log.Debug("Clearing all location data due to a problem loading");
                lock (_locationsSyncRoot)
                {
                    AllLocations = null;
                    RootLocations = null;
                    RecommendedLocations = null;
                    DefaultLocation = null;
                }
            }
        }

        /// <summary>
        /// Applies a smart-location change deferred while connected; does nothing unless one is
        /// pending.
        /// </summary>
        public void UpdateSmartLocation()
        {
            if (_shouldUpdateDefaultLocation && _newDefaultLocation != null)
            {
                Log.DebugFormat("UpdateSmartLocation called; current default loc is {0}, new one is {1}",
                    DefaultLocation != null ? DefaultLocation.Name : "null",
                    _newDefaultLocation.Name);
                DefaultLocation = _newDefaultLocation;

                Log.Debug("Forcing locations to be reloaded with smart location update");
                SafelyLoadLocations(() => true);
                _shouldUpdateDefaultLocation = false;
            }
        }

        /// <summary>
        /// Skipped while connected, connecting or reconnecting, so the engine selection is not
        /// changed under an active connection; status and select errors are logged.
        /// </summary>
        public void SetSelectedLocation(Engine.Services.Location location)
        {
            try
            {
                var status = _engineService.GetStatus();
                if (status.Info.State == ServiceStatusEnum.ServiceStateConnected ||
                    status.Info.State == ServiceStatusEnum.ServiceStateConnecting ||
                    status.Info.State == ServiceStatusEnum.ServiceStateReconnecting)
                {
                    return;
                }

                Log.Debug("Setting selected location in engine to " + location.Name);
                _engineService.SelectLocation(location);
            }
            catch (Exception e)
            {
                Log.Error(_ => _("SetSelectedLocation: Failed to select location"), e);
            }
        }

        /// <summary>
        /// Group node for a country or region whose children are the grouped locations; its Id and
        /// Name come from the group key.
        /// </summary>
        private class ParentPseudoLocation : Location
        {
            public ParentPseudoLocation(string name, GeoLocationInfo geoLocation, IEnumerable<Location> children)
            {
                Initialize(name, geoLocation, children);
            }

            private void Initialize(string name, GeoLocationInfo geoLocation, IEnumerable<Location> children)
            {
                Name = name;
                // Reuses an array if given, otherwise materializes the grouping once before
                // copying.
                var childLocs = children as Location[] ?? children.ToArray();
                Children = new List<Location>(childLocs);
                GeoLocation = geoLocation;

                // default the flag to the flag of the first child when top level is empty
                var tempLocation = Children.FirstOrDefault();
                if (tempLocation != null)
                {
                    Flag = tempLocation.Flag;
                }

                // Country groups take the country name as Id; region groups, whose key has a null
                // Country, take the region name.
                Id = geoLocation.Country ?? geoLocation.Region;
                Network = new NetworkInfo();
                // SortOrder is the smallest child order, or int.MaxValue with no children; for
                // example, children with 3 and 7 give 3.
                SortOrder = int.MaxValue;
                if (Children.Any())
                {
                    SortOrder = Children.Min(x => x.SortOrder);
                }
            }

            public override string Flag { get; set; }

            public override bool IsRecommended { get; set; }

            public override bool IsDefault { get; set; }

            public override int SortOrder { get; set; }

            public override bool IsFavorite { get; set; }

            public override IList<Location> Children { get; set; }

            public override string Uri { get; set; }

            public override LocationType LocationType { get; set; }

            public override NetworkInfo Network { get; set; }

            public override string Id { get; set; }

            public override GeoLocationInfo GeoLocation { get; set; }

            /// <summary>
            /// Collects this node if it is flagged, then the favorites of all descendants
            /// recursively.
            /// </summary>
            public override IEnumerable<Location> GetFavorites()
            {
                var favorites = new List<Location>();
                if (IsFavorite)
                {
                    favorites.Add(this);
                }

                favorites.AddRange(Children.SelectMany(l => l.GetFavorites()));
                return favorites;
            }

            public override IEnumerable<Location> GetClusters()
            {
                return Children.SelectMany(c => c.GetClusters()).ToList();
            }

            /// <summary>
            /// A group supports a protocol if any descendant does, so an empty group supports none.
            /// </summary>
            public override bool SupportsProtocol(VpnProtocol protocol)
            {
                return Children.Any(x => x.SupportsProtocol(protocol));
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
