using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.LocationPicker.Clusters;
using BrabeZa.Client.Windows.LocationPicker.Shared;

namespace BrabeZa.Client.Windows.LocationPicker.Favorites
{
    /// <summary>
    /// Location picker favorites view interface logic
    /// </summary>
    public partial class FavoritesView : UserControl
    {
    }
}
