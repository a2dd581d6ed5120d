using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using Location = BrabeZa.Client.Engine.Services.Location;
// ReSharper disable CheckNamespace
// ReSharper disable RedundantNameQualifier

namespace BrabeZa.Client.Windows.LocationPicker.SearchResults
{
    /// <summary>
    /// Location picker search results view interface logic
    /// </summary>
    public partial class SearchResultsView : UserControl
    {
    }
} // namespace BrabeZa.Client.Windows.LocationPicker.SearchResults
