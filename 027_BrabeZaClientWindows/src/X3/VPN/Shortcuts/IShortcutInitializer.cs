/*
 * Declares the service that sets up the shortcuts row. It initialises the row, removes shortcuts
 * of uninstalled apps, turns an array of ShortcutInfo into tiles, and retries fetching favicons
 * while a flag marks that the retry is running.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of ShortcutInitializer, as its callers use them.
    /// </summary>
    public interface IShortcutInitializer
    {
        bool IsRetryFetchFavIconsInProgress { get; set; }
        void Initialise();
        void RemoveUninstalledAppsShortcuts();
        /// <summary>
        /// Returns IShortcutViewModelBase items, so the list can mix shortcut tiles and Add tiles.
        /// </summary>
        List<IShortcutViewModelBase> PrepareShortcuts(ShortcutInfo[] shortcutInfos);
        void RetryFetchFavIcons();
    }
}
