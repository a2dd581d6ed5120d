using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.LocationPicker.Shared;

namespace BrabeZa.Client.Windows.LocationPicker.All
{
    /// <summary>
    /// Location picker all locations view interface logic
    /// </summary>
    public partial class AllLocationsView : UserControl
    {
    }
} // BrabeZa.Client.Windows.LocationPicker.All
