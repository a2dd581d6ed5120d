/*
 * Keeps the client's chosen location and current application state for UI binding, and raises
 * change notifications through Caliburn.Micro. The constructor wires reactive subscriptions that
 * update the Location property. These come from the locations service's selected location, from
 * progress reports naming another location, from protocol changes in preferences, from
 * default-location changes and from the Activated status. A flag records whether the location was
 * last set by ResetLocation or by a direct assignment, and default-location updates replace it
 * only in the first case. CurrentState drives StatusName, CurrentStatus and a localized short
 * description chosen per status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using System.Reactive.Linq;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows
{
    public class AppContext : PropertyChangedBase, IAppContext
    {
        private readonly IVpnService _vpnService;
        private readonly ILocationsService _locService;
        private readonly IApplicationCoreService _appService;
        private readonly Engine.ISyncContext _syncContext;
        private readonly IPreferencesService _prefs;
        private Location _location;
        private X3.SM.IState<Engine.ApplicationStatus, X3.SM.StatusParams> _currentState;
        private readonly Dictionary<Engine.ApplicationStatus, Func<string>> _descriptions;
        /// <summary>
        /// Starts true so the first default-location value can fill the location. Any setter
        /// assignment of a new non-null value clears it, and ResetLocation sets it again.
        /// </summary>
        private bool _locationIsClean = true;

        private static readonly ILog Log = LogManager.GetLogger<AppContext>();

        public AppContext(IVpnService vpnService, ILocationsService locService, IApplicationCoreService appService,
            Engine.ISyncContext syncContext, IPreferencesService prefs)
        {
            _vpnService = vpnService;
            _locService = locService;
            _appService = appService;
            _syncContext = syncContext;
            _prefs = prefs;

            // The property is get-only, so it must be assigned here. The call also subscribes to
            // progress reports that switch the location.
            ConnectionProgress = SubscribeToConnectionProgressUpdates();

            _locService
                .ObserveProperty(u => u.SelectedLocation)
                .Subscribe(v =>
                {
                    Location = _locService.SelectedLocation;
                });

            // Each entry is a factory run on every read, so the text uses the current Location and
            // language. Statuses without an entry fall back to StatusName in
            // StatusShortDescription.
            _descriptions = new Dictionary<Engine.ApplicationStatus, Func<string>>
            {
                {
                    Engine.ApplicationStatus.NotConnected,
                    () => LanguageHelper.ReadKey("main_screen.status_vpn_not_connected.text")
                },
                {
                    Engine.ApplicationStatus.Connected,
                    () =>
                        LanguageHelper.ReadKey("systray_connected_to.button_label") + "\n" + Location.LocalizedName
                },
                {
                    Engine.ApplicationStatus.Connecting,
                    () => string.Format(LanguageHelper.ReadKey("systray_connecting_to_x_text"), Location.LocalizedName)
                },
                {
                    Engine.ApplicationStatus.Reconnecting,
                    () =>
                        string.Format(LanguageHelper.ReadKey("systray_reconnecting_to_x_text"), Location.LocalizedName)
                },
                {
                    Engine.ApplicationStatus.ConnectionSetupError,
                    () =>
                        _prefs.Preferences.TrafficGuardLevel > 0
                            ? LanguageHelper.ReadKey("notification.error_connection_failed.network_lock_on.title")
                            : null
                }
            };

            BindLocation();
            
        }

        private IObservable<OperationProgress> SubscribeToConnectionProgressUpdates()
        {
            // Acts only when the unfiltered location list is loaded and the report names a
            // location other than the current one. A name matching no location leaves Location
            // unchanged.
            _vpnService.ConnectionProgress
                .Where(x => _locService.AllUnfilteredLocations != null && x.CurrentLocation != Location.Name)
                .Subscribe(x =>
                {
                    var location = _locService.AllUnfilteredLocations
                        .FirstOrDefault(l => l.Name == x.CurrentLocation);

                    if (location != null)
                        Location = location;
                });

            // Reaching NotConnected or Connected emits a zero-percentage progress, so subscribers
            // see the bar reset. Merge interleaves these with the service's own reports.
            var progressResetOnStates = this.ObserveProperty(x => x.CurrentState)
                .Where(x => x != null && (x.Status == Engine.ApplicationStatus.NotConnected || x.Status == Engine.ApplicationStatus.Connected))
                .Select(x => new OperationProgress() { Percentage = 0 });

            return _vpnService.ConnectionProgress.Merge(progressResetOnStates);
        }

        private void BindLocation()
        {
            // Fires for non-null preferences only when the protocol differs from the last value
            // seen, and runs the handler on the dispatcher.
            _prefs.ObserveProperty(p => p.Preferences)
                .Where(x => x != null)
                .DistinctUntilChanged(prefs => prefs.Protocol)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(preferences =>
                {
                    // With no location chosen yet, the newest recent location is looked up by Id
                    // in the flattened tree, so the instance comes from the current tree. If
                    // nothing matches, the null result is ignored by the setter.
                    if (_locService.RecentLocations != null && Location.IsEmpty)
                    {
                        var firstRecentLocation = _locService.RecentLocations.FirstOrDefault();

                        if (null != firstRecentLocation)
                        {
                            var recentLocation = FlattenedLocations()
                                .FirstOrDefault(location => location.Id == firstRecentLocation.Id);

                            Location = recentLocation;
                        }
                    }

                    // Falls back to the default location when the location is still empty, or when
                    // it lacks the preferred protocol. For example, switching to a protocol the
                    // current location doesn't support resets it to the default.
                    if (Location.IsEmpty ||
                        _prefs.Preferences != null && !Location.SupportsProtocol(_prefs.Preferences.Protocol))
                    {
                        ResetLocation(_locService.DefaultLocation);
                    }
                });

            // The clean flag is checked again on the dispatcher, because a selection can clear it
            // between the filter and the delivery.
            _locService.ObserveProperty(x => x.DefaultLocation)
                .Where(_ => _locationIsClean)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(location =>
                {
                    if (_locationIsClean)
                    {
                        ResetLocation(location);
                    }
                });

            // Each time the status becomes Activated, the location returns to the default,
            // whatever the clean flag says.
            _appService.ObserveProperty(x => x.CurrentStatus)
                .Where(x => x == Engine.ApplicationStatus.Activated)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(_ =>
                {
                    ResetLocation(_locService.DefaultLocation);
                });
        }

        /// <summary>
        /// Returns an empty list when root locations are not loaded. Otherwise it concatenates the
        /// pre-order walk of each root.
        /// </summary>
        public List<Location> FlattenedLocations()
        {
            var locations = new List<Location>();

            if (_locService.RootLocations == null)
            {
                return locations;
            }

            foreach (var loc in _locService.RootLocations)
            {
                locations.AddRange(Flatten(loc));
            }

            return locations;
        }

        /// <summary>
        /// Pre-order: a root A with children B (which has child D) and C yields A, B, D, C.
        /// Recursion goes as deep as the tree.
        /// </summary>
        public static List<Location> Flatten(Location root)
        {
            var flatList = new List<Location>();
            flatList.Add(root);
            var children = root.Children;
            if (children != null)
                foreach (var child in children)
                {
                    flatList.AddRange(Flatten(child));
                }

            return flatList;
        }

        /// <summary>
        /// The assignment comes first because the setter clears the flag on a change; setting the
        /// flag afterwards marks the result clean.
        /// </summary>
        private void ResetLocation(Location loc)
        {
            Location = loc;
            _locationIsClean = true;
        }

        public Location Location
        {
            // Never returns null: Location.Empty stands in while nothing is set, so callers test
            // IsEmpty.
            get { return _location ?? Location.Empty; }
            set
            {
                // Equal or null values return early without clearing the clean flag or raising a
                // notification.
                if (Equals(value, _location)) return;
                if (value == null) return;
                _location = value;
                _locationIsClean = false;
                NotifyOfPropertyChange(() => Location);
            }
        }
        
        public bool RecommendedClustersOnly { get; set; }


        public IObservable<OperationProgress> ConnectionProgress { get; }

        public string StatusName => CurrentState?.Title;

        public X3.SM.IState<Engine.ApplicationStatus, X3.SM.StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                if (Equals(value, _currentState))
                    return;

                _currentState = value;
                NotifyOfPropertyChange(() => CurrentState);
                // StatusName and CurrentStatus derive from CurrentState, so they are notified
                // along with it.
                NotifyOfPropertyChange(() => StatusName);
                NotifyOfPropertyChange(() => CurrentStatus);
            }
        }

        /// <summary>
        /// With no state, this yields the enum's default value.
        /// </summary>
        public Engine.ApplicationStatus CurrentStatus => CurrentState?.Status ?? default(Engine.ApplicationStatus);

        public string StatusShortDescription
        {
            get
            {
                if (CurrentState != null)
                {
                    try
                    {
                        // A factory that returns null, such as ConnectionSetupError when
                        // TrafficGuardLevel is 0 or less, makes this property return null rather
                        // than StatusName. A throwing factory is logged as a warning and falls
                        // through to StatusName.
                        var fn = _descriptions.GetValueOrDefault(CurrentState.Status);
                        if (fn != null)
                            return fn();
                    }
                    catch (Exception e)
                    {
                        Log.Warn(h => h("StatusShortDescription: Failed to fetch description for status {0}", CurrentState.Status), e);
                    }
                }
                return StatusName;
            }
        }
    }
}
