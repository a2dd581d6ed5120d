/*
 * Holds the root locations for the search results view as a Caliburn.Micro screen. RootNodes takes
 * any read-only collection, and a change is announced only when a different instance is assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.LocationPicker.Favorites;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.SearchResults
{
    public class SearchResultsViewModel : Screen
    {
        private IReadOnlyCollection<Location> _rootNodes;

		/// <summary>
		/// Gets or sets the root nodes.
		/// </summary>
		/// <value>
		/// The root nodes region
		/// </value>
        public IReadOnlyCollection<Location> RootNodes
        {
            get { return _rootNodes; }
            set
            {
                if (_rootNodes == value)
                    return;

                _rootNodes = value;
                // The property name is passed as a string literal, so renaming RootNodes means
                // updating this text too, or bindings stop refreshing.
                OnPropertyChanged(new PropertyChangedEventArgs("RootNodes"));
            }
        }
    }
} // namespace BrabeZa.Client.Windows.LocationPicker.SearchResults
