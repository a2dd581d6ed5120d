using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.LocationPicker.Shared;
// ReSharper disable CheckNamespace

namespace BrabeZa.Client.Windows.LocationPicker.Clusters
{
	/// <summary>
	/// Location picker clusters tree view interface logic
	/// </summary>
	public partial class ClustersTreeView : UserControl
	{
	}
} // namespace BrabeZa.Client.Windows.LocationPicker.Clusters
