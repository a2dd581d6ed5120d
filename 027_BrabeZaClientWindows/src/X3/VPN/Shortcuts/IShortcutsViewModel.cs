/*
 * Declares the shortcuts row as a Caliburn.Micro screen that holds its tiles in an observable
 * collection, along with a hint screen, an animation flag and an Edit action.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// The members of ShortcutsViewModel, as its callers use them.
    /// </summary>
    public interface IShortcutsViewModel : IScreen
    {
        bool CancelAnimation { get; set; }
        IShortcutsHintViewModel Hint { get; }
        /// <summary>
        /// Items are IShortcutViewModelBase, so shortcut tiles and Add tiles sit in one collection
        /// and each opens through Open.
        /// </summary>
        ObservableCollection<IShortcutViewModelBase> Shortcuts { get; }
        void Edit();
    }
}
