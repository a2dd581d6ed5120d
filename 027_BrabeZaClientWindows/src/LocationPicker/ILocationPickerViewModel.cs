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
    /// The members of LocationPickerViewModel, as its callers use them.
    /// </summary>
    public interface ILocationPickerViewModel : IScreen, IViewAware, IHandle<LocationFavoritedEvent>,
        IHandle<ShowClustersOfTheCountryEvent>, IHandle<ShowChildrenOfTheRegionyEvent>, IHandle<Framework.LocationPickedEvent>
    {
        SearchResultsViewModel SearchResults { get; }
        bool HasSearchResults { get; set; }
        string SelectedRecentSearch { get; set; }
        bool EmptyResultViewVisible { get; set; }
        string SearchTerm { get; set; }
        bool IsSearching { get; set; }
        void CloseSearch();
        void StartSearch();
        void SearchBoxGotFocus();
        string WindowTitle { get; }
        ScreenType ScreenType { get; set; }
        IAllLocationsViewModel AllLocations { get; }
        IFavoritesViewModel Favorites { get; }
        IRecommendedViewModel Recommended { get; }
        IActiveWindow ActiveWindow { get; set; }
        void ActivateScreen();
        ClustersTreeViewModel ClustersOfTheCountry { get; }
        bool IsTabVisible { get; set; }
        void Back();
        VisibleLocationPickerContent VisibleContent { get; set; }
        Engine.Services.Location ExpandedRegion { get; set; }
        Engine.Services.Location ExpandedCountry { get; set; }
    }
}
