/*
 * Holds the root locations for the clusters tree as a Caliburn.Micro screen that the view binds to
 * through RootNodes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.LocationPicker.Favorites;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Clusters
{
	public class ClustersTreeViewModel : Screen
	{
		private ReadOnlyCollection<Location> _rootNodes;
		
		/// <summary>
		/// Gets or sets the root nodes.
		/// </summary>
		/// <value>
		/// The root nodes region
		/// </value>
		public ReadOnlyCollection<Location> RootNodes
		{
			get { return _rootNodes; }
			set
			{
				// Compares by reference, so assigning the same collection instance raises nothing;
				// to refresh the view, assign a new collection object.
				if (_rootNodes == value)
					return;

				_rootNodes = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RootNodes"));
			}
		}
	}
} // namespace BrabeZa.Client.Windows.LocationPicker.Clusters
