/*
 * Split tunneling settings window that edits the engine Preferences and SplitTunnelingSettings. It
 * keeps two parallel app lists, blacklist and whitelist. Each list has its own selection, a
 * remove-enabled flag, a non-empty flag and a warning flag. AddApplication adds to the lists, and
 * Save or Cancel close the edit.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Windows.X3
{
    public interface IManageSplitTunnelingSettingsViewModel : IScreen, IDetectActiveWindow
    {
        BrabeZa.Client.Engine.Preferences Preferences { get; set; }
        SplitTunnelingSettings SplitTunnelingSettings { get; set; }

        ObservableCollection<SplitTunnelingAppDetails> BlacklistApps { get; }
        bool CanRemoveBlacklistedApp { get; }
        SplitTunnelingAppDetails SelectedBlacklistedApp { get; }
        bool HasAnyBlacklistedApps { get; }

        ObservableCollection<SplitTunnelingAppDetails> WhitelistApps { get; }
        bool CanRemoveWhitelistedApp { get; }
        SplitTunnelingAppDetails SelectedWhitelistedApp { get; }
        bool HasAnyWhitelistedApps { get; }

        bool ShowWhiteListedAppsWarning { get; }
        bool ShowBlackListedAppsWarning { get; }

        void Save();
        void Cancel();
        void AddApplication();
        /// <summary>
        /// One remove method serves both lists, with isWhiteListed telling which list is meant.
        /// </summary>
        void RemoveApplication(bool isWhiteListed);
        /// <summary>
        /// Called when either list's selection changes, so the selection-dependent flags can be
        /// refreshed.
        /// </summary>
        void OnSelectionChanged();
    }
}
