/*
 * Backs the location picker's recommended page with recent, recommended, default ("smart") and
 * dedicated-IP locations. The Refresh and Update methods pull data from ILocationsService and copy
 * it into collections this object owns, switching to the UI thread where bindings need it.
 * Dedicated-IP visibility combines feature flags, the dedicated-IP service's locations and
 * subscription status, and a readiness stream from the dip proxy. Feature changes and screen
 * activation trigger the dedicated-IP update again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Windows.LocationPicker.Recommended
{
    public class RecommendedViewModel : Screen, IRecommendedViewModel
    {
        public RecommendedViewModel(
            ILocationsService locationsService,
            IDedicatedIpService dedicatedIpService,
            IFeatureProvider featureProvider,
            ITaskFactory taskFactory,
            IDipStateProxy dipProxy,
            ISyncContext syncContext)
        {
            _locationsService = locationsService;
            _dedicatedIpService = dedicatedIpService;
            _featureProvider = featureProvider;
            _taskFactory = taskFactory;

            _featureProvider.FeatureChanged += OnFeatureChanged;

            // Readiness is seeded from the latest value, so the flag is correct before the stream
            // emits. If the proxy has no stream, it stays false and no subscription is made.
            _isDipIpReady = dipProxy.LatestDipReadyState?.Value ?? false;

            dipProxy.LatestDipReadyState?
                .ObserveOn(syncContext.DefaultScheduler)
                .Subscribe(OnDipStatusChanged);
        }

        /// <summary>
        /// The hint turns on only on a false-to-true transition. For example, the sequence false,
        /// true shows it, but a repeated true after HideHint does not show it again.
        /// </summary>
        private void OnDipStatusChanged(bool isReady)
        {
            if (!_isDipIpReady && isReady)
            {
                CanShowDipLocationHint = true;
            }

            _isDipIpReady = isReady;
            NotifyOfPropertyChange(() => CanShowDipLocations);
        }

        public bool HasRecentLocations => RecentLocations.Any();

        public bool CanShowDipLocations => CanShowDedicatedIp && _isDipIpReady;

        public bool CanShowDipLocationHint
        {
            get => _canShowDipLocationHint;
            set => Set(ref _canShowDipLocationHint, value);
        }

        /// <summary>
        /// The setter copies items into the existing ObservableCollection instead of replacing it,
        /// so bound views keep their collection and see Clear/Add notifications. Null simply
        /// empties it. Only HasRecentLocations is announced as changed.
        /// </summary>
        public ObservableCollection<Location> RecentLocations
        {
            get => _recentLocations;
            set
            {
                Log.InfoFormat("RecentLocations setter, {0} record", value == null ? "no" : value.Count.ToString());

                lock (_lockerRecent)
                {
                    _recentLocations.Clear();
                    if (value != null)
                    {
                        foreach (Location item in value)
                        {
                            _recentLocations.Add(item);
                        }
                    }
                }

                Log.InfoFormat("HasRecentLocations is {0}", HasRecentLocations);
                NotifyOfPropertyChange(() => HasRecentLocations);
            }
        }

        /// <summary>
        /// Lazily creates an empty list so that bindings never receive null from this getter.
        /// </summary>
        public ReadOnlyCollection<Location> SmartLocation
        {
            get
            {
                if (_smartLocation == null)
                {
                    _smartLocation = new ReadOnlyCollection<Location>(new List<Location>());
                }

                return _smartLocation;
            }
            set => ViewModelUtils.SetProperty(this, ref _smartLocation, value);
        }

        public bool CanShowDedicatedIp
        {
            get => _canShowDedicatedIp;
            set
            {
                Set(ref _canShowDedicatedIp, value);
                NotifyOfPropertyChange(() => CanShowDipLocations);
            }
        }

        public IEnumerable<DipLocation> DedicatedIpLocations
        {
            get => _dedicatedIpLocations;
            set => Set(ref _dedicatedIpLocations, value);
        }

        /// <summary>
        /// The setter stores a copy with the same Id and cloned properties, so later changes to the
        /// source object do not reach this property. Null stores null.
        /// </summary>
        public Location DefaultLocation
        {
            get => _defaultLocation;
            set
            {
                Location target = null;

                if (value != null)
                {
                    target = new Location(value.Id);
                    target.ClonePropertiesFrom(value);
                }

                ViewModelUtils.SetProperty(this, ref _defaultLocation, target);
            }
        }

        /// <summary>
        /// Like RecentLocations, the items are copied into the same owned collection under a lock.
        /// Null leaves it empty.
        /// </summary>
        public ObservableCollection<Location> Recommendations
        {
            get => _recommendations;
            set
            {
                Log.InfoFormat("Recommendations setter, {0} record", value == null ? "no" : value.Count.ToString());

                lock (_lockerRecommended)
                {
                    _recommendations.Clear();
                    if (value != null)
                    {
                        foreach (Location item in value)
                        {
                            _recommendations.Add(item);
                        }
                    }
                }
            }
        }

        public void RefreshRecentLocations()
        {
            Log.InfoFormat("Refresh Recent Locations, {0} records", _locationsService.RecentLocations == null ? "no" : _locationsService.RecentLocations.Count.ToString());
            if (_locationsService.RecentLocations != null)
            {
                // Take is lazy and is evaluated by ToList inside the UI-thread callback, so it
                // reads the service's list as it stands then. At most three items are kept.
                var recents = _locationsService.RecentLocations.Take(3);
                Execute.OnUIThread(() => RecentLocations = new ObservableCollection<Location>(recents.ToList()));
            }
        }

        public void RefreshRecommendedLocations()
        {
            Log.InfoFormat("Refresh Recommended Locations, {0} records", _locationsService.RecommendedLocations == null ? "no" : _locationsService.RecommendedLocations.Count.ToString());

            if (_locationsService.RecommendedLocations != null)
            {
                // The first root child of each country is kept; a null RootLocations gives no
                // country nodes.
                var countriesOrLocations = (_locationsService.RootLocations ?? Enumerable.Empty<Location>()).SelectMany(r => r.Children)
                    .GroupBy(x => x.GeoLocation.Country).ToDictionary(g => g.Key, g => g.First());

                // Recommended locations are bucketed by country and matched with that country's
                // node from the map above.
                var groupedLocations = _locationsService.RecommendedLocations
                    .GroupBy(x => x.GeoLocation.Country);

                var buildedRecommendeds = groupedLocations
                    .Select(x => new { root = countriesOrLocations.GetValueOrDefault(x.Key), rows = x.ToList() })
                    .Select(x =>
                    {
                        var location = new Location();

                        // Example: recommended A and B in France plus C in Germany, with a French
                        // root node. France becomes a copy of the root whose Children are A and B.
                        // Germany, with one row, becomes C itself. If a country has several rows
                        // but no root, only its first row is kept.
                        if (x.rows.Count == 1 || x.root == null)
                        {
                            // only one simple location as recommended
                            if (x.rows.First().IsDefault)
                            {
                                // A default row is copied into a new Location, with IsDefault
                                // named in the clone call, instead of being reused directly.
                                location.ClonePropertiesFrom(x.rows.First(), nameof(Location.IsDefault));
                            }
                            else
                            {
                                location = x.rows.First();
                            }
                        }
                        else
                        {
                            // some locations in one country
                            location.ClonePropertiesFrom(x.root, nameof(location.Children));
                            // A fresh list is needed so that adding rows does not touch the root
                            // node's own children.
                            location.Children = new List<Location>();

                            x.rows.ForEach(y => location.AddChild(y));
                        }

                        return location;
                    }).ToList();

                // The assignment runs on the UI thread because the setter modifies a bound
                // collection.
                Execute.OnUIThread(() => Recommendations = new ObservableCollection<Location>(buildedRecommendeds));
            }
        }

        public void HideHint()
        {
            CanShowDipLocationHint = false;
            // Set has already raised the change; it is raised again here, this time on the UI
            // thread.
            Execute.OnUIThread(() => NotifyOfPropertyChange(() => CanShowDipLocationHint));
        }


        /// <summary>
        /// Searches the whole root tree for the node whose Id matches the service's default.
        /// SingleOrDefault gives null if there is none and throws if two nodes share that Id.
        /// SmartLocation then holds a one-item list with the copied result, even when that result
        /// is null.
        /// </summary>
        public void UpdateSmartLocationonUI()
        {
            if (_locationsService.DefaultLocation != null && _locationsService.RootLocations != null)
            {
                var currentLocation = _locationsService.RootLocations.Flatten(v => v.Children)
                    .SingleOrDefault(x => x.Id == _locationsService.DefaultLocation.Id);
                DefaultLocation = currentLocation;
                SmartLocation = new ReadOnlyCollection<Location>(new[] { DefaultLocation });
            }
            else
            {
                Log.InfoFormat("Update Smart Location is fail because of default location is {0} root locations count is {1}", _locationsService.DefaultLocation == null ? "null" : _locationsService.DefaultLocation.Name, _locationsService.RootLocations == null ? "null" : _locationsService.RootLocations.Count + " locatins");
            }
        }

        public void UpdateDedicatedIpLocations()
        {
            // Both feature flags are required; otherwise the list is cleared and hidden
            // synchronously.
            if (_featureProvider.HasFeature(Features.Dip) && _featureProvider.HasFeature(Features.DedicatedIp))
            {
                // Locations are fetched first, then status. The option is shown only when at least
                // one location exists and the subscription is Confirmed. These setters run from
                // the task factory's context, not necessarily on the UI thread.
                _taskFactory.Run(async () =>
                {
                    DedicatedIpLocations = await _dedicatedIpService.GetLocationsAsync();
                    var info = await _dedicatedIpService.GetStatusAsync();
                    CanShowDedicatedIp = DedicatedIpLocations.Any() && info.Status == BrabeZa.AppService.Grpc.DipSubscriptionStatus.Confirmed;
                });
            }
            else
            {
                DedicatedIpLocations = Enumerable.Empty<DipLocation>();
                CanShowDedicatedIp = false;
            }
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            UpdateDedicatedIpLocations();
        }

        /// <summary>
        /// A change to either dedicated-IP flag re-runs the update, which then checks both flags
        /// itself.
        /// </summary>
        private void OnFeatureChanged(IEnumerable<Feature> features)
        {
            var isDedicatedIpLocations = features.Any(feature => feature.Type == Features.DedicatedIp || feature.Type == Features.Dip);
            if (isDedicatedIpLocations)
            {
                UpdateDedicatedIpLocations();
            }
        }

        private readonly ILocationsService _locationsService;
        private readonly IDedicatedIpService _dedicatedIpService;
        private readonly IFeatureProvider _featureProvider;
        private readonly ITaskFactory _taskFactory;
        private bool _canShowDedicatedIp;
        private IEnumerable<DipLocation> _dedicatedIpLocations;
        private ObservableCollection<Location> _recentLocations = new ObservableCollection<Location>();
        private ReadOnlyCollection<Location> _smartLocation;
        private Location _defaultLocation;
        private ObservableCollection<Location> _recommendations = new ObservableCollection<Location>();
        private bool _isDipIpReady;
        private bool _canShowDipLocationHint;

        /// <summary>
        /// These locks are static, so they are shared by every instance of this view model.
        /// </summary>
        static object _lockerRecent = new object();
        static object _lockerRecommended = new object();

        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<RecommendedViewModel>();
    }
}
