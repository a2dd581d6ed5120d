using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.All
{
	/// <summary>
	/// Picks the template for each tree entry by location type, looked up by resource key from the
	/// container outward.
	/// </summary>
	public class LocationsTreeViewTemplateSelector : DataTemplateSelector
	{
		private static readonly ILog Log = LogManager.GetLogger<LocationsTreeViewTemplateSelector>();

		/// <summary>
		/// Defines which <see cref="T:System.Windows.DataTemplate" /> to use.
		/// </summary>
		/// <param name="item">The data-bound object.</param>
		/// <param name="container">The element the data-bound object is shown in.</param>
		/// <returns>Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DataTemplate template = null;

			// Without a FrameworkElement container no resource lookup is possible, so the base
			// selector decides.
			var itemsControl = container as FrameworkElement;

			if (itemsControl != null)
			{
				var location = item as Location;
				if (location != null)
				{
					Log.Debug("Element type is :" + itemsControl.GetType().Name + " and location is :" + location.Name);
					// Countries get the region template; every other type, including regions, gets
					// the plain location template.
					var resourceKey = location.LocationType == LocationType.Country ? "RegionTreeViewItemTemplate" : "LocationTreeViewItemTemplate";
					// Returns null when the key is not found in scope, so WPF shows the item with
					// no template.
					return itemsControl.TryFindResource(resourceKey) as DataTemplate;
				}

			}

			return template ?? base.SelectTemplate(item, container);

		}
	}
} // namespace BrabeZa.Client.Windows.LocationPicker.All
