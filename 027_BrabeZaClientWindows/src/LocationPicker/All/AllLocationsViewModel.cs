using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Engine.Services;
using Common.Logging;

namespace BrabeZa.Client.Windows.LocationPicker.All
{
    /// <summary>
    /// Builds the full location tree, sorted by SortOrder at every level, for the all-locations
    /// view.
    /// </summary>
    public class AllLocationsViewModel : Screen, IAllLocationsViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<AllLocationsViewModel>();

        private readonly ILocationsService _locationsService;
        private ReadOnlyCollection<Location> _locations;
        /// <summary>
        /// Reported by the view, while ScrollToPosition is the value asked of it; the two are kept
        /// separate so one does not drive the other.
        /// </summary>
        private double _scrollPosition;
        private double _scrollToPosition;
        private string _expandingRegionName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllLocationsViewModel"/> class.
        /// </summary>
        /// <param name="locationsService">The locations service.</param>
        public AllLocationsViewModel(ILocationsService locationsService)
        {
            _locationsService = locationsService;
        }

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>
        /// The locations.
        /// </value>
        public ReadOnlyCollection<Location> Locations
        {
            get { return _locations; }
            set { this.SetProperty(ref _locations, value);}
        }

        /// <summary>
        /// Gets or sets the current 'Locations' tree view scroll position.
        /// </summary>
        /// <value>
        /// The scroll position.
        /// </value>
        public double ScrollPosition
        {
            get { return _scrollPosition; }
            set
            {
                // Notifies even when the value is unchanged, so setting the same position again
                // still reaches the view.
                _scrollPosition = value;
                NotifyOfPropertyChange(() => ScrollPosition);
            }
        }

        /// <summary>
        /// Gets or sets the desired 'Locations' tree view scroll position (optional).
        /// </summary>
        /// <value>
        /// The scroll position.
        /// </value>
        public double ScrollToPosition
        {
            get { return _scrollToPosition; }
            set
            {
                _scrollToPosition = value;
                NotifyOfPropertyChange(() => ScrollToPosition);
            }
        }

        /// <summary>
        /// Gets or sets the name of the expanding region.
        /// </summary>
        /// <value>
        /// The expanding region name.
        /// </value>
        public string ExpandingRegionName
        {
            get { return _expandingRegionName; }
            set
            {
                // Notifies on every set, including the same name, so the view can react to
                // repeated requests.
                _expandingRegionName = value;
                NotifyOfPropertyChange(() => ExpandingRegionName);
            }
        }

        /// <summary>
        /// Refreshes all locations.
        /// </summary>
        public void RefreshAllLocations()
        {
            Log.InfoFormat("Refresh All Locations, {0} records", _locationsService.RootLocations == null ? "no" : _locationsService.RootLocations.Count.ToString());

            // Cleared first so the tree empties at once; if the service has no root list it stays
            // empty.
            this.Locations = new ReadOnlyCollection<Location>(new List<Location>());
            if (_locationsService.RootLocations != null)
            {
                var buildedLocations = new List<Location>();

                // The service's collection is read-only, so a copy is sorted instead.
                var iLocationsClone = _locationsService.RootLocations.ToList(); //it's buildin as ReadOnlyCollection, so we need to create a new list
                // Reorders nested Children in place on the shared Location objects; its returned
                // list for the top level is unused, which is why the next line sorts again.
                OrderChildren(iLocationsClone);
                buildedLocations.AddRange(iLocationsClone.OrderBy(l => l.SortOrder));

                // The assignment runs on the UI thread since the tree is bound to it; the clear
                // above runs on the calling thread.
                Execute.OnUIThread(() => { this.Locations = new ReadOnlyCollection<Location>(buildedLocations); });
            }
        }

        /// <summary>
        /// Orders the children.
        /// </summary>
        /// <param name="locations">The locations.</param>
        /// <returns></returns>
        private List<Location> OrderChildren(List<Location> locations)
        {
            // Depth-first: each level's children are replaced by a sorted copy before the level
            // itself is sorted, e.g. SortOrder 3,1,2 becomes 1,2,3.
            foreach (var l in locations)
            {
                if (l.Children != null && l.Children.Count > 0)
                {
                    l.Children = OrderChildren(l.Children.ToList());
                }
            }
            // OrderBy is stable, so entries with equal SortOrder keep their original order.
            return locations.OrderBy(x => x.SortOrder).ToList();
        }
    }
} // namespace BrabeZa.Client.Windows.LocationPicker.All
