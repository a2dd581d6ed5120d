/*
 * Declares the main connection panel as a Caliburn.Micro screen that also handles location-picked
 * and speed-test-progress events. It holds the current state and status, progress data, the
 * current and quick locations, and the hint screens. The UI acts through Execute, SelectLocation
 * and ConnectToLocation, with Can properties alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.SpeedTest;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.Hints;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using BrabeZa.Client.Windows.X3.VPN.ProgressBar;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Windows.X3.VPN
{
    /// <summary>
    /// The members of ConnectionStateViewModel, as its callers use them.
    /// </summary>
    public interface IConnectionStateViewModel : IScreen, IHandle<LocationPickedEvent>, IHandle<SpeedTestProgressEvent>
    {
        IConnectionHintsViewModel ConnectionHints { get; }
        /// <summary>
        /// This is the hint whose Show and Hide run as the application status moves into and out of
        /// NotConnected.
        /// </summary>
        IPreConnectionHintViewModel PreConnectionHint { get; }
        IState<ApplicationStatus, StatusParams> CurrentState { get; set; }
        ApplicationStatus Status { get; set; }
        ProgressData ProgressData { get; set; }
        LocationViewModel CurrentLocation { get; set; }
        IEnumerable<LocationViewModel> QuickLocations { get; set; }
        bool CanExecute { get; set; }
        /// <summary>
        /// By Caliburn.Micro's naming convention, CanExecute guards Execute and CanSelectLocation
        /// guards SelectLocation.
        /// </summary>
        void Execute();
        bool CanSelectLocation { get; }
        void SelectLocation();
        bool IsTurbo { get; set; }
        bool CanSelectQuickLocation { get; }
        bool IsShortcutsActive { get; set; }
        void ConnectToLocation(LocationViewModel location);
        /// <summary>
        /// Both HandleAsync overloads take a cancellation token, as Caliburn.Micro's
        /// IHandle&lt;T&gt; requires.
        /// </summary>
        System.Threading.Tasks.Task HandleAsync(LocationPickedEvent message,System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task HandleAsync(SpeedTestProgressEvent message,System.Threading.CancellationToken cancellationToken);
    }
}
