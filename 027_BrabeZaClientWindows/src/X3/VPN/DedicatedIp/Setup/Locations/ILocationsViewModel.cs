/*
 * Declares the location step of dedicated IP setup: all locations grouped as countries, a
 * recommended list, the chosen location, and a synchronous Continue guarded by CanContinue.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    /// <summary>
    /// The members of LocationsViewModel, as its callers use them.
    /// </summary>
    public interface ILocationsViewModel : IScreen
    {
        ObservableCollection<Country> AllLocations { get; }
        ObservableCollection<Location> RecommendedLocations { get; }
        string DipSubscriptionId { get; set; }
        /// <summary>
        /// SelectedLocation uses the engine's Location type, the same type the access-code step
        /// takes, so a choice made here can be handed to that step.
        /// </summary>
        Location SelectedLocation { get; set; }
        bool CanContinue { get; }
        string CurrentStep { get; }
        bool Loaded { get; }
        void Continue();
    }
}
