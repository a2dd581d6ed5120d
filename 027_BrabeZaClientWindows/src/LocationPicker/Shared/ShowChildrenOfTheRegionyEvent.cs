using System.Collections.Generic;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
	/// <summary>
	/// Show children event
	/// </summary>
	public class ShowChildrenOfTheRegionyEvent
	{
		/// <summary>
		/// Gets or sets the region.
		/// </summary>
		/// <value>
		/// The region.
		/// </value>
		public Location Region { get; set; }

		/// <summary>
		/// Gets or sets the chilren.
		/// </summary>
		/// <value>
		/// The children.
		/// </value>
		public List<Location> Children { get; set; }
	}
} // namespace BrabeZa.Client.Windows.LocationPicker.Shared
