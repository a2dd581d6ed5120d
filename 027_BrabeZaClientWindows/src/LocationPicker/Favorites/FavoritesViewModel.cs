using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Engine.Services;
using Common.Logging;

namespace BrabeZa.Client.Windows.LocationPicker.Favorites
{
    /// <summary>
    /// Holds the sorted favourite locations and tells the view when the list goes from empty to
    /// non-empty or back.
    /// </summary>
    public class FavoritesViewModel : Screen, IFavoritesViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<FavoritesViewModel>();

        private ILocationsService _locationsService;
        /// <summary>
        /// Static, so every instance shares one lock, not only this one.
        /// </summary>
        private static object _locker = new object();
        private ObservableCollection<Location> _favoriteLocations = new ObservableCollection<Location>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoritesViewModel"/> class.
        /// </summary>
        /// <param name="locationsService">The locations service.</param>
        public FavoritesViewModel(ILocationsService locationsService)
        {
            _locationsService = locationsService;
            HandleFavoriteLocationsChange();
        }

        /// <summary>
        /// Gets or sets the favorite locations.
        /// </summary>
        /// <value>
        /// The favorite locations.
        /// </value>
        public ObservableCollection<Location> FavoriteLocations
        {
            get
            {
                return _favoriteLocations;
            }

            set
            {
                lock (_locker)
                {
                    // The same collection instance is kept and refilled rather than replaced, so
                    // bindings to it and the CollectionChanged handler stay attached.
                    _favoriteLocations.Clear();
                    if (value != null)
                    {
                        foreach (var location in value)
                        {
                            _favoriteLocations.Add(location);
                        }
                    }

                    // Raised after the refill, because a refill from two items to three passes
                    // through zero and one.
                    NotifyOfPropertyChange(() => HasFavoriteLocations);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [displayed favorite location].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [displayed favorite location]; otherwise, <c>false</c>.
        /// </value>
        public bool HasFavoriteLocations
        {
            get { return FavoriteLocations.Any(); }
        }

        /// <summary>
        /// Handles the favorite locations change.
        /// </summary>
        private void HandleFavoriteLocationsChange()
        {
            // Only the empty/non-empty edges matter: the first Add (count 1) and any change
            // leaving zero items, so adding a third favourite raises nothing.
            _favoriteLocations.CollectionChanged += (sender, args) =>
            {
                if (args.Action == NotifyCollectionChangedAction.Add && _favoriteLocations.Count == 1)
                {
                    NotifyOfPropertyChange(() => HasFavoriteLocations);
                }

                if (_favoriteLocations.Count == 0)
                {
                    NotifyOfPropertyChange(() => HasFavoriteLocations);
                }
            };
        }

        /// <summary>
        /// Refreshes the favorited locations.
        /// </summary>
        /// <returns></returns>
        public bool RefreshFavoritedLocations()
        {
            // Logs "no" when the service has no root list yet, else the count of root entries, not
            // of favourites.
            Log.InfoFormat("Refresh Favorited Locations, {0} records", _locationsService.RootLocations == null ? "no" : _locationsService.RootLocations.Count.ToString());
            // With no root list the current favourites are left untouched.
            if (_locationsService.RootLocations != null)
            {
                var favoredLocations =
                    _locationsService.RootLocations.SelectMany(l => l.GetFavorites())
                        .OrderBy(l => l.LocalizedName)
                        .ToList();

                //For search request it's important to have it on UI thread. Even if ui updated by the completion. 
                Caliburn.Micro.Execute.OnUIThread(() => 
                    FavoriteLocations = new ObservableCollection<Location>(favoredLocations.ToList()));
            }

            // Read right after queueing the UI update, so when called off the UI thread this may
            // still reflect the old list.
            return HasFavoriteLocations;
        }
    }
} // namespace BrabeZa.Client.Windows.LocationPicker.Favorites
