/*
 * Drives the location picker window by showing one of its tab screens (recommended, favorites, all
 * locations), running a text search over the known locations, and switching to a per-country
 * cluster list. VisibleContent selects what is shown: tab content, search results, no-results, or
 * clusters. ScreenType selects which tab screen ActivateScreen activates. Location data from
 * ILocationsService feeds both the search list and a rebuild of the active screen. Edits to the
 * search term are throttled before SearchLocations runs on the dispatcher. Event aggregator
 * messages update favorites, the cluster view, the expanded region and the hint, and the window
 * closes when the application starts disconnecting or is not connected.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Focus;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.LocationPicker.All;
using BrabeZa.Client.Windows.LocationPicker.Clusters;
using BrabeZa.Client.Windows.LocationPicker.Favorites;
using BrabeZa.Client.Windows.LocationPicker.Recommended;
using BrabeZa.Client.Windows.LocationPicker.SearchResults;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;

namespace BrabeZa.Client.Windows.LocationPicker
{
    /// <summary>
    /// As a Conductor&lt;IScreen&gt;, it has one active screen at a time, and ActivateItem swaps
    /// between the AllLocations, Favorites and Recommended view models.
    /// </summary>
    public class LocationPickerViewModel : Conductor<IScreen>, ILocationPickerViewModel
    {
        /// <summary>
        /// Starts empty so the SearchTerm setter's first Trim comparison runs against a real
        /// string.
        /// </summary>
        private string _searchTerm = string.Empty;
        private ScreenType _screenType = ScreenType.Recommended;
        /// <summary>
        /// Flattened list of locations used for searching; it stays null until RootLocations first
        /// emits a non-null value, and SearchLocations does nothing while it is null.
        /// </summary>
        private List<Location> _allLocations;
        private IPreferencesService _preferencesService;
        private ISyncContext _syncContext;
        /// <summary>
        /// Serializes the add/remove logic in the LocationFavoritedEvent handler.
        /// </summary>
        private readonly object _locationsSyncFavorites = new object();
        /// <summary>
        /// Used by InitializeSearch when no count is passed, so _maxRecentSearchCount is 3 here.
        /// </summary>
        private const int DefaultMaxRecentSearchCount = 3;
        private int _maxRecentSearchCount;
        private bool _hasSearchResults;
        private string _selectedRecentSearch;
        private bool _emptyResultViewVisible;
        private bool _isSearching;

        /// <summary>
        /// These lockers are static, so every instance of the picker shares them.
        /// </summary>
        private static object _locker = new object();
        private static object _lockerSearcTerm = new object();

        private readonly IAppContext _appContext;
        private readonly ILanguageService _languageService;
        private readonly ILocationsService _locationsService;
        private static readonly ILog Log = LogManager.GetLogger<LocationPickerViewModel>();
        private readonly ILocationViewModelMapper _locationViewModelMapper;
        private readonly IWindowIdleDetector _windowIdleDetector;
        private IActiveWindow _activeWindow;

        /// <summary>
        /// Must run before the later constructor subscriptions, because it assigns _syncContext,
        /// whose DispatcherScheduler those subscriptions observe on.
        /// </summary>
        private void InitializeSearch(IPreferencesService preferencesService, IApplicationCoreService appService, ISyncContext syncContext, int maxRecentSearchCount = DefaultMaxRecentSearchCount)
        {
            _syncContext = syncContext;
            _preferencesService = preferencesService;
            _maxRecentSearchCount = maxRecentSearchCount;

            SearchResults = new SearchResultsViewModel();

            // The list is rebuilt under _locker, so it cannot be swapped while SearchLocations,
            // which holds the same lock, is reading it.
            _locationsService.ObserveProperty(x => x.RootLocations).Where(x => x != null)
                .ObserveOn(_syncContext.DispatcherScheduler).Subscribe(x =>
            {
                lock (_locker)
                {
                    _allLocations = BuildAllLocations(x);
                }
            });

            // A search fires only after 0.3 s with no further SearchTerm change. For example,
            // typing "lon" quickly produces one search for "lon". The timer runs on TimerScheduler
            // and the result is marshalled back to the dispatcher.
            this.ObservePropertyChanges(x => x.SearchTerm)
                .Throttle(TimeSpan.FromSeconds(0.3), syncContext.TimerScheduler).ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(SearchLocations);
        }

        public SearchResultsViewModel SearchResults { get; private set; }

        /// <summary>
        /// Raises a change notification only when the value actually differs.
        /// </summary>
        public bool HasSearchResults
        {
            get => _hasSearchResults;
            set
            {
                if(_hasSearchResults == value)
                    return;

                _hasSearchResults = value;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(HasSearchResults)));
            }
        }

        /// <summary>
        /// Picking a non-empty recent search copies it into SearchTerm, which then goes through the
        /// throttled search. Clearing the selection leaves the current term alone.
        /// </summary>
        public string SelectedRecentSearch
        {
            get => _selectedRecentSearch;
            set
            {
                this.SetProperty(ref _selectedRecentSearch, value);

                if(!_selectedRecentSearch.IsNullOrEmpty())
                    SearchTerm = _selectedRecentSearch;
            }
        }

        public bool EmptyResultViewVisible
        {
            get => _emptyResultViewVisible;

            set
            {
                if (_emptyResultViewVisible == value)
                    return;

                _emptyResultViewVisible = value;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(EmptyResultViewVisible)));
            }
        }

        /// <summary>
        /// Terms are compared trimmed and case-insensitively. Changing "Paris " to "paris" stores
        /// the new text but raises no notification, so no new search runs.
        /// </summary>
        public string SearchTerm
        {
            get => _searchTerm ?? string.Empty;
            set
            {
                lock (_lockerSearcTerm)
                {
                    if (_searchTerm.Trim().Equals(value.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        _searchTerm = value;
                        return;
                    }
                    _searchTerm = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(SearchTerm)));
                }
            }
        }

        /// <summary>
        /// Becomes true through SearchBoxGotFocus and false through CloseSearch.
        /// </summary>
        public bool IsSearching
        {
            get => _isSearching;
            
            set => this.SetProperty(ref _isSearching, value);
        }

        /// <summary>
        /// A location matches on its localized name or on the country name of its geo location.
        /// </summary>
        private bool MatchLocation(string searchTerm, Location location)
        {
            return MatchName(searchTerm, location.LocalizedName) || MatchName(searchTerm, location.GeoLocation.Country);
        }

        /// <summary>
        /// Roots are ordered by SortOrder, their direct children are flattened, and the result is
        /// ordered again. Because OrderBy is stable, children with equal SortOrder keep their
        /// parents' order. For example, roots A(1) and B(2) with children a1(5) and b1(3) give [b1,
        /// a1]. The root nodes themselves are not included.
        /// </summary>
        private List<Location> BuildAllLocations(List<Location> rootLocations)
        {
            if (rootLocations == null)
            {
                return new List<Location>();
            }

            return rootLocations
                .OrderBy(l => l.SortOrder)
                .SelectMany(x => x.Children)
                .OrderBy(l => l.SortOrder)
                .ToList();
        }

        /// <summary>
        /// The term is trimmed and lower-cased using the current culture. An empty term returns to
        /// the tab content and clears both result flags.
        /// </summary>
        private void SearchLocations(string searchTerm)
        {
            lock (_locker)
            {
                searchTerm = searchTerm.Trim().ToLower();

                if (searchTerm.IsNullOrEmpty())
                {
                    VisibleContent = VisibleLocationPickerContent.ActiveTabContent;
                    HasSearchResults = EmptyResultViewVisible = false;
                    return;
                }

                if (_allLocations == null)
                    return;

                var searchLocations = GetSearchLocations(searchTerm);

                // The tree is reassigned only when the new results differ from the current ones
                // under Location's default equality, which avoids rebuilding a tree that has not
                // changed.
                if (!(SearchResults.RootNodes ?? Array.Empty<Location>()).SequenceEqual(searchLocations))
                    SearchResults.RootNodes = searchLocations;

                HasSearchResults = searchLocations.Any();
                EmptyResultViewVisible = !HasSearchResults;
                // An empty result set switches the view to NoSearchResults rather than back to the
                // tabs.
                VisibleContent = searchLocations.Any() ? VisibleLocationPickerContent.SearchResults : VisibleLocationPickerContent.NoSearchResults;
            }
        }

        /// <summary>
        /// Does nothing unless a search is in progress. Clearing SearchTerm later triggers an empty
        /// throttled search, which returns the view to the tab content.
        /// </summary>
        public void CloseSearch()
        {
            if (!IsSearching) return;

            IsSearching = false;
            SearchTerm = string.Empty;
            // Passes false to SetFocus, the opposite of StartSearch, for the same SearchTerm
            // binding.
            FocusManager.SetFocus(this, () => SearchTerm, false);
            EmptyResultViewVisible = false;
        }

        /// <summary>
        /// Runs a culture-aware substring test with the current language's CompareInfo, ignoring
        /// case. Any index of 0 or more counts as a match, so "ond" matches "London".
        /// </summary>
        private bool MatchName(string searchTerm, string name)
        {
            return _languageService.CurrentCulture.CompareInfo.IndexOf(name, searchTerm, CompareOptions.IgnoreCase) >= 0;
        }

        /// <summary>
        /// Focus is always requested. The term is cleared only when no search is already in
        /// progress, and IsSearching becomes true only later, when SearchBoxGotFocus runs.
        /// </summary>
        public void StartSearch()
        {
            var focused = FocusManager.SetFocus(this, () => SearchTerm, true);
            Log.DebugFormat("Location picker StartSearch is calling SetFocus and result is {0}", focused);

            if (IsSearching)
            {
                Log.Debug("Location picker is already searching..");

                return;
            }

            SearchTerm = string.Empty;
            EmptyResultViewVisible = HasSearchResults = false;
        }

        public void SearchBoxGotFocus()
        {
            IsSearching = true;
        }

        /// <summary>
        /// Searches two levels. First come the entries of _allLocations that match; then, for
        /// entries that did not match, their matching children are added. Children of a matching
        /// entry are not added separately. Everything is then ordered by SortOrder. For example, a
        /// country whose name does not contain "ber" still contributes a child whose name does.
        /// </summary>
        private IReadOnlyCollection<Location> GetSearchLocations(string searchTerm)
        {
            var locationsMatchingQuery = _allLocations.Where(x => MatchLocation(searchTerm, x)).ToList();
            IEnumerable<Location> locations = locationsMatchingQuery
                        .Concat(_allLocations
                            .Except(locationsMatchingQuery)
                            .SelectMany(x => x.Children.Where(l => MatchLocation(searchTerm, l))))
                        .OrderBy(x => x.SortOrder);

            // Because the term is already trimmed and lower-cased, exactly "testlocation" puts an
            // AvramLocation built from the country with code "GB" ahead of the sorted results.
            // This happens only if that country is present.
            if (searchTerm.Equals("testlocation", StringComparison.InvariantCultureIgnoreCase))
            {
                var gbLocation = FindCountry("GB");
                if(gbLocation != null)
                {
                    var customLocation = new AvramLocation(gbLocation);
                    locations = new[] { customLocation }.Concat(locations);
                }
            }

            return locations.ToArray();
        }

        /// <summary>
        /// Only Country-type entries are considered; the method returns the first match or null.
        /// </summary>
        private Location FindCountry(string countryCode)
        {
            return _allLocations.FirstOrDefault(x => x.LocationType == LocationType.Country && x.GeoLocation.CountryCode == countryCode);
        }

        [ImportingConstructor]
        public LocationPickerViewModel(
            IEventAggregator events,
            ILocationsService locationsService,
            IAppContext appContext,
            IPreferencesService preferencesService,
            IApplicationCoreService appService,
            ISyncContext syncContext,
            ILanguageService languageService,
            ILocationViewModelMapper locationViewModelMapper,
            ISettingsService settingsService,
            IWindowIdleDetector windowIdleDetector,
            IDedicatedIpService dedicatedIpService,
            IFeatureProvider featureProvider,
            ITaskFactory taskFactory,
            IDipStateProxy dipStateProxy)
        {
            // Registers this instance with the event aggregator so the HandleAsync handlers below
            // receive messages.
            events.Subscribe(this);
            _appContext = appContext;
            _locationsService = locationsService;
            _languageService = languageService;
            _locationViewModelMapper = locationViewModelMapper;
            _windowIdleDetector = windowIdleDetector;

            AllLocations = new AllLocationsViewModel(locationsService);
            Favorites = new FavoritesViewModel(locationsService);
            Recommended = new RecommendedViewModel(_locationsService, dedicatedIpService, featureProvider, taskFactory, dipStateProxy, syncContext);

            // _locationsService is assigned above because InitializeSearch subscribes to it.
            InitializeSearch(preferencesService, appService, syncContext);

            ClustersOfTheCountry = new ClustersTreeViewModel();
            VisibleContent = VisibleLocationPickerContent.ActiveTabContent;
            // Outside the clusters view the title returns to the generic text. Inside it, the
            // cluster handler sets the title to the country name. The tab strip is visible only
            // for ActiveTabContent.
            this.ObserveProperty(u => VisibleContent).Subscribe(y =>
            {
                if (VisibleContent != VisibleLocationPickerContent.Clusters)
                    this.WindowTitle = LanguageHelper.ReadKey("location_picker.vpn_locations.title");

                this.IsTabVisible = VisibleContent == VisibleLocationPickerContent.ActiveTabContent;
            });

            // New location data rebuilds the current screen only while the window is active. The
            // mapper is reset first so view models are mapped again from the new data.
            _locationsService.ObserveProperty(x => x.RootLocations)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Where(x => x != null)
                .Subscribe(y =>
                {
                    if (IsActive)
                    {
                        _locationViewModelMapper.Reset();
                        ActivateScreen();
                    }
                });

            // A new default location refreshes the smart location only while the window is active.
            _locationsService.ObserveProperty(x => x.DefaultLocation).Where(x => x != null)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(y =>
                {
                    if (IsActive)
                    {
                        Recommended.UpdateSmartLocationonUI();
                    }
                });

            
            // Clears the stored window placement every time a picker is constructed.
            settingsService.LocationPickerWindowPlacement = String.Empty;

            // Closes the picker as soon as the application status becomes Disconnecting or
            // NotConnected.
            _appContext.ObserveProperty(x => x.CurrentState)
                .Where(x => x != null && x.Status.IsOneOf(ApplicationStatus.Disconnecting, ApplicationStatus.NotConnected))
                .Subscribe(_ =>
                {
                    this.TryClose();
                });
        }

        /// <summary>
        /// The base activation completes before the screen is built.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            Log.Info("Activating Location Picker window");
            ActivateScreen();
        }

        /// <summary>
        /// Ending the search on deactivation means a reopened picker starts without a leftover
        /// term.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            CloseSearch();
        }

        private string _windowTitle;
        public string WindowTitle
        {
            get { return _windowTitle; }
            private set
            {
                _windowTitle = value;
                NotifyOfPropertyChange(() => WindowTitle);
            }
        }
        /// <summary>
        /// ActivateScreen runs on every set, even when the value is unchanged.
        /// </summary>
        public ScreenType ScreenType
        {
            get => _screenType;
            set
            {
                this.SetProperty(ref _screenType, value);

                ActivateScreen();
            }
        }

        public IAllLocationsViewModel AllLocations { get; }

        public IFavoritesViewModel Favorites { get; }

        public IRecommendedViewModel Recommended { get; }

        /// <summary>
        /// Moves idle-detector registration from the old window to the new one. Assigning the same
        /// reference does nothing.
        /// </summary>
        public IActiveWindow ActiveWindow
        {
            get => _activeWindow;
            set
            {
                if (!ReferenceEquals(_activeWindow, value))
                {
                    if (_activeWindow != null)
                    {
                        _windowIdleDetector.DeRegisterWindow(_activeWindow);
                    }

                    _activeWindow = value;
                    NotifyOfPropertyChange(nameof(ActiveWindow));

                    if (_activeWindow != null)
                    {
                        _windowIdleDetector.RegisterWindow(_activeWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. Favorites are refreshed on every call, before any branch, because
        /// the favorite branch depends on the result.
        /// </summary>
        public void ActivateScreen()
        {
            Execute.OnUIThread(() =>
            {
                //RefreshFavoritedLocations return true if there are favorite locations and it should navigate to favoite screen
                bool favarite = Favorites.RefreshFavoritedLocations();
                if (VisibleContent == VisibleLocationPickerContent.ActiveTabContent)
                {
                    switch (_screenType)
                    {
                        case ScreenType.Favorite:
                            if (favarite)
                            {
                                this.ActivateItem(Favorites);
                                break;
                            }
                            // With no favorites, setting ScreenType re-enters ActivateScreen once,
                            // and the Recommended branch is activated.
                            ScreenType = ScreenType.Recommended;
                            break;
                        case ScreenType.Recommended:
                            Recommended.UpdateSmartLocationonUI();
                            Recommended.RefreshRecentLocations();
                            Recommended.RefreshRecommendedLocations();
                            Recommended.UpdateDedicatedIpLocations();
                            this.ActivateItem(Recommended);
                            break;
                        // Covers ByRegion and any other ScreenType value.
                        default:
                            AllLocations.RefreshAllLocations();
                            // The scroll position is captured before activation so it can be
                            // restored afterwards.
                            var scrollPostion = AllLocations.ScrollPosition;
                            this.ActivateItem(AllLocations);
                            //scroll the view to position where it currently was
                            if (ExpandedRegion != null)
                            {
                                // Setting the name to null first makes reassigning the same region
                                // name still raise a change.
                                AllLocations.ExpandingRegionName = null;
                                AllLocations.ExpandingRegionName = ExpandedRegion.LocalizedName;
                            }

                            // A separate thread waits 400 ms before restoring the scroll on the UI
                            // thread. Setting 0 and then the saved value forces a change even when
                            // the position is unchanged.
                            var thread = new Thread(delegate ()
                            {
                                Thread.Sleep(400);
                                Execute.OnUIThreadAsync(async () =>
                                {
                                    AllLocations.ScrollToPosition = 0;
                                    AllLocations.ScrollToPosition = scrollPostion;
                                });
                            });

                            thread.Start();
                            break;
                    }
                }
                //if visible content is showing clusters, refrash ALL LOCATIONS
                else if (VisibleContent == VisibleLocationPickerContent.Clusters)
                {
                    AllLocations.RefreshAllLocations();
                    // The country is found again by Id in the refreshed tree. This assumes Ids are
                    // unique, because SingleOrDefault throws when two nodes match.
                    var countryToShow = AllLocations.Locations.ToList().Flatten(v => v.Children).SingleOrDefault(x => x.Id == ExpandedCountry.Id);
                    if (countryToShow == null)
                    {
                        // If the expanded country is no longer in the data, the view falls back to
                        // the tabs.
                        VisibleContent = VisibleLocationPickerContent.ActiveTabContent;
                        return;
                    }
                    // Reuses the cluster handler with RefreshShownCluster so the current
                    // recommended-only filter is kept.
                    HandleAsync(new ShowClustersOfTheCountryEvent { Country = countryToShow, RefreshShownCluster = true }, System.Threading.CancellationToken.None);
                }
            });
        }

        /// <summary>
        /// Runs under the favorites lock. A newly favorited location is added only if its Id is
        /// absent, and the collection is then replaced by a new one sorted by localized name. An
        /// unfavorited location is removed by Id. If the Favorites tab is showing and becomes
        /// empty, the screen switches to Recommended.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(LocationFavoritedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            lock (this._locationsSyncFavorites)
            {
                var location = message.Location;
                if (message.Location.IsFavorite)
                {
                    if (!this.Favorites.FavoriteLocations.Any(u => u.Id==location.Id))
                    {
                        this.Favorites.FavoriteLocations.Add(location);
                        this.Favorites.FavoriteLocations = new System.Collections.ObjectModel.ObservableCollection<Engine.Services.Location>(this.Favorites.FavoriteLocations.OrderBy(x => x.LocalizedName).ToList());
                    }
                }
                else
                {
                    if (this.Favorites.FavoriteLocations.Any(u => u.Id == location.Id))
                    {
                        var favoriteLocation = this.Favorites.FavoriteLocations.SingleOrDefault(u => u.Id == location.Id);

                        this.Favorites.FavoriteLocations.Remove(favoriteLocation);
                    }
                    if (this.ScreenType == ScreenType.Favorite && this.Favorites.FavoriteLocations.Count== 0)
                    {
                        this.ScreenType = ScreenType.Recommended;
                        
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the clusters view and titles the window with the country name.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(ShowClustersOfTheCountryEvent message, System.Threading.CancellationToken cancellationToken)
        {
            this.VisibleContent = VisibleLocationPickerContent.Clusters;
            WindowTitle = message.Country.LocalizedName;
            if (message.RefreshShownCluster)
            {
                // if only recommended clusters are shown, show only recommended
                if (ClustersOfTheCountry.RootNodes?.All(x=>x.IsRecommended) == true)
                {
                    ClustersOfTheCountry.RootNodes = new System.Collections.ObjectModel.ReadOnlyCollection<Location>(message.Country.Children.Where(x => x.IsRecommended).ToList());
                }
                else 
                {
                    ClustersOfTheCountry.RootNodes = new System.Collections.ObjectModel.ReadOnlyCollection<Location>(message.Country.Children);
                }
            }
            else
            {
                ClustersOfTheCountry.RootNodes = new System.Collections.ObjectModel.ReadOnlyCollection<Location>(message.Country.Children);
            }
            // Kept so ActivateScreen can find the country again and Back can clear it.
            ExpandedCountry = message.Country;
        }

        /// <summary>
        /// The region is remembered so All Locations can expand it again after navigation.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(ShowChildrenOfTheRegionyEvent message, System.Threading.CancellationToken cancellationToken)
        {
            ExpandedRegion = message.Region;
        }

        public ClustersTreeViewModel ClustersOfTheCountry { get; private set; }
        private bool _isTabVisible;
        public bool IsTabVisible
        {
            get { return _isTabVisible; }
            set
            {
                _isTabVisible = value;
                NotifyOfPropertyChange(() => IsTabVisible);
            }
        }

        /// <summary>
        /// Returns to the search results when a term is present, otherwise to the tabs. In the
        /// ByRegion tab, the remembered region is expanded again using the null-then-name
        /// reassignment.
        /// </summary>
        public void Back()
        {
            if (string.IsNullOrEmpty(SearchTerm))
                VisibleContent = VisibleLocationPickerContent.ActiveTabContent;
            else
                VisibleContent = VisibleLocationPickerContent.SearchResults;

            ExpandedCountry = null;

            if (VisibleContent == VisibleLocationPickerContent.ActiveTabContent && ScreenType == ScreenType.ByRegion && ExpandedRegion != null)
            {
                AllLocations.ExpandingRegionName = null;
                AllLocations.ExpandingRegionName = ExpandedRegion.LocalizedName;
            }
        }

        /// <summary>
        /// Notifies on every set, which also re-runs the title and tab-visibility observer above.
        /// </summary>
        public VisibleLocationPickerContent VisibleContent
        {
            get { return _visibleContent; }
            set
            {
                _visibleContent = value;
                NotifyOfPropertyChange(() => VisibleContent);
            }
        }
        private VisibleLocationPickerContent _visibleContent;

        /// <summary>
        /// A plain field with no change notification, read by ActivateScreen and Back.
        /// </summary>
        public Engine.Services.Location ExpandedRegion
        {
            get { return _expandedRegion; }
            set { _expandedRegion = value; }
        }
        private Engine.Services.Location _expandedRegion;

        public Engine.Services.Location ExpandedCountry
        {
            get { return _expandedCountry; }
            set { _expandedCountry = value; }
        }
        private Engine.Services.Location _expandedCountry;

        /// <summary>
        /// Picking any location hides the hint on the recommended screen.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(Framework.LocationPickedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            this.Recommended.HideHint();
        }
    }
}
