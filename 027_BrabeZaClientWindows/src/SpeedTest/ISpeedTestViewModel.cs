/*
 * Contract for the speed-test window, a Caliburn.Micro screen with active-window detection. It
 * holds the entry rows, the current entry, the location groups with the selected one, an overall
 * progress value, and the current sort column and direction. RunTest and CancelTest start and stop
 * a test, and IsSpeedTestRunning and IsStoppingTest expose its phase. OnClose receives the
 * window's CancelEventArgs, and CancelSpeedTesingWhenClosing is a settable flag beside it.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Properties;
using System.Windows;
using BrabeZa.Client.Windows.Framework.Windows;
using Location = BrabeZa.Client.Engine.Services.Location;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BrabeZa.Client.Windows.SpeedTest
{
    public interface ISpeedTestViewModel : IScreen, IDetectActiveWindow
    {
        string WindowTitle { get; }
        string MessageText { get; }
        bool CancelSpeedTesingWhenClosing { get; set; }
        bool IsSpeedTestRunning { get; }
        bool IsStoppingTest { get; }
        double CommonProgress { get; }
        string FinishDateMessageText { get; }
        bool FinishMessageTextVisible { get; }
        List<Location> LocationGroups { get; }
        Location SelectedLocationGroup { get; }
        bool IsWindows7 { get; }
        bool StartStopIsEnabled { get; }
        bool CanSave { get; }
        ObservableCollection<ISpeedTestEntryViewModel> Entries { get; }
        ISpeedTestEntryViewModel CurrentEntry { get; }
        bool IsLatencyTestStarted { get; }
        SortColumnType SortColumn { get; }
        bool IsAscending { get; }

        void RunTest();
        void CancelTest();
        void SaveResults();
        void ConnectToSelectedLocation();
        void ToggleFavorite(SpeedTestEntryViewModel favItem);
        void LearnMore();
        void OnWindowActivated();
        void OnClose(CancelEventArgs eventArgs);
    }

    /// <summary>
    /// Columns the entry list can be sorted by: the location, each of the three measures an entry
    /// exposes, and the favorite mark.
    /// </summary>
    public enum SortColumnType
    {
        Location,
        SpeedIndex,
        Latency,
        DownloadSpeed,
        Favorite
    }
}
