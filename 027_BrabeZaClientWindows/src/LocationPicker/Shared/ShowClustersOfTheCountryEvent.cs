using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
	/// <summary>
	/// Show clusters of the country event
	/// </summary>
	public class ShowClustersOfTheCountryEvent
	{
		/// <summary>
		/// Gets or sets a value indicating whether the cluster is to be shown again, if it's already shown.
		/// </summary>
		/// <value>
		/// True to show again. 
		/// </value>
		public bool RefreshShownCluster { get; set; }

		/// <summary>
		/// Gets or sets the country.
		/// </summary>
		/// <value>
		/// The country.
		/// </value>
		public Location Country { get; set; }
	}
} // namespace BrabeZa.Client.Windows.LocationPicker.Shared
