/*
 * Backs the shortcut options page with an editable list of app and web shortcuts. The list is
 * loaded from settings on activation and written back only when SaveChanges runs with pending
 * edits. App adds go through a file dialog, web adds through the web-link dialog, and both go
 * through the shortcut creator. Removals queue icon files in _removedIcons, which are deleted from
 * the private disk area on save. The creator is reset on each activation and committed or
 * cancelled with save and cancel. Icon paths from finished web icons and from saved-settings
 * changes flow back into the list.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Reflection;
    using Caliburn.Micro;
    using global::Common.Logging;
    using ILog = global::Common.Logging.ILog;
    using LogManager = global::Common.Logging.LogManager;
    using BrabeZa.Common.Shared.Extensions;
    using BrabeZa.Common.Shared.IO;
    using BrabeZa.Utils;
    using Events;
    using Framework;
    using Framework.Windows;
    using Languages;
    using Managers;
    using Managers.Settings;
    using Operations;
    using X3.VPN.Hints;

    public class ShortcutOptionsViewModel : Screen, IShortcutOptionsViewModel, IHandle<CreatingWebShortcutCompletedEvent>
    {
        private static readonly ILog Log = LogManager.GetLogger<ShortcutOptionsViewModel>();
        private readonly IEventAggregator _eventAggregator;

        private readonly IShortcutConsts _shortcutConsts;
        private readonly IWindowManager _windowManager;
        private readonly IDialogService _dialogService;
        private readonly ISettingsService _settingsService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IShortcutCreator _shortcutCreator;
        private readonly IAddWebShortcutViewModel _addWebShortcutViewModel;
        private readonly IDiskIOService _diskIOService;
        /// <summary>
        /// Icon paths whose last referencing shortcut was removed. The files are deleted on save. A
        /// path leaves this queue when an added app or a finished web icon uses it again.
        /// </summary>
        private readonly List<string> _removedIcons = new List<string>();
        private readonly IPostConnectionHintViewModel _postConnectionHintViewModel;

        private ShortcutInfo _selectedShortcut;
        private bool _IsAddAppWebsiteButtonVisible;

        private ObservableCollection<ShortcutInfo> _shortcuts;

        private bool _showShortcutsAfterVPNConnects;

        /// <summary>
        /// Set by every add or remove. While true, activation keeps the unsaved list instead of
        /// reloading it from settings, and SaveChanges writes settings only then.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// True only while SaveChanges writes settings, so the settings observer in the constructor
        /// ignores the change this class makes itself.
        /// </summary>
        private bool _isSaving;

        /// <summary>
        /// Filled lazily by IsValidApp with the parent of the running assembly's folder.
        /// </summary>
        private string _executingAssemblyPath;

        public ShortcutOptionsViewModel(
            IWindowManager windowManager,
            IDialogService dialogService,
            IAppWindowManager appWindowManager,
            ISettingsService settingsService,
            IAddWebShortcutViewModel addWebShortcutViewModel,
            IShortcutConsts shortcutConsts,
            IShortcutCreator shortcutCreator,
            IEventAggregator eventAggregator,
            IDiskIOService diskIOService,
            IPostConnectionHintViewModel postConnectionHintViewModel)
        {
            _appWindowManager = appWindowManager;
            _windowManager = windowManager;
            _dialogService = dialogService;
            _settingsService = settingsService;
            _addWebShortcutViewModel = addWebShortcutViewModel;
            _shortcutConsts = shortcutConsts;
            _shortcutCreator = shortcutCreator;
            _eventAggregator = eventAggregator;
            _diskIOService = diskIOService;
            _postConnectionHintViewModel = postConnectionHintViewModel;

            // Subscribing routes CreatingWebShortcutCompletedEvent to HandleAsync.
            _eventAggregator.Subscribe(this);

            _showShortcutsAfterVPNConnects = _settingsService.ShowShortcutsAfterVPNConnects;

            // Acts on saved-shortcut changes only while the page is active and not saving. For
            // each saved shortcut, the list entry with the same link (ignoring case) takes the
            // saved icon path if it differs, so a background icon appears without a reload.
            // SingleOrDefault expects at most one list entry per link.
            _settingsService.ObserveProperty(x => x.Shortcuts)
                            .Where(x => IsActive && !_isSaving)
                            .Subscribe(shortcuts =>
                            {
                                foreach (var shortcut in shortcuts)
                                {
                                    var matchedShortcut = Shortcuts.SingleOrDefault(y => y.PathOrLink.ToLower() == shortcut.PathOrLink.ToLower());
                                    if (matchedShortcut != null && matchedShortcut.IconPath.ToLower() != shortcut.IconPath.ToLower())
                                    {
                                        matchedShortcut.IconPath = shortcut.IconPath;
                                    }
                                }
                            });
        }

        public List<string> RemovedIcons { get { return _removedIcons; } }

        /// <summary>
        /// Exposes _isDirty without raising a change notification.
        /// </summary>
        public bool IsDirty
        {
            get => _isDirty;
            set => _isDirty = value;
        }

        public bool ShowShortcutsAfterVPNConnects
        {
            get => _showShortcutsAfterVPNConnects;
            set => this.SetProperty(ref _showShortcutsAfterVPNConnects, value, nameof(ShowShortcutsAfterVPNConnects));
        }

        /// <summary>
        /// Created on first read and then kept; activation clears and refills this same collection,
        /// so bindings never need to rebind.
        /// </summary>
        public ObservableCollection<ShortcutInfo> Shortcuts => _shortcuts ?? (_shortcuts = new ObservableCollection<ShortcutInfo>());

        public ShortcutInfo SelectedShortcut
        {
            get => _selectedShortcut;
            set => this.SetProperty(ref _selectedShortcut, value, nameof(SelectedShortcut));
        }

        public void AddAppShortcut()
        {
            // Opens in Program Files and offers only .exe files; a null or blank result adds
            // nothing.
            var filename = _dialogService.ShowOpenFileDialog(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                                             LanguageHelper.ReadKey("options.split_tunneling_apps_picker_select_app.button_label"), "Applications|*.exe");

            if (!string.IsNullOrWhiteSpace(filename) && IsValidApp(filename))
            {
                var shortcut = _shortcutCreator.GetAppShortcut(filename);
                Shortcuts.Add(shortcut);

                // An icon path queued for deletion is taken back off the queue when a new shortcut
                // uses it, so saving keeps the file.
                if (_removedIcons.Contains(shortcut.IconPath))
                {
                    _removedIcons.Remove(shortcut.IconPath);
                }

                _isDirty = true;
            }
        }

        public void AddWebsiteLink()
        {
            // ShowDialog gives a nullable bool; only true, which the dialog returns after its link
            // validates, leads to an add.
            var dialogStatus = _windowManager.ShowDialog(_addWebShortcutViewModel);

            if (dialogStatus != null && dialogStatus.Value)
            {
                var webLinkToCompare = _addWebShortcutViewModel.WebLink.ToLower().StartsWith("http://") || _addWebShortcutViewModel.WebLink.ToLower().StartsWith("https://")
                    ? _addWebShortcutViewModel.WebLink.ToLower()
                    : "https://" + _addWebShortcutViewModel.WebLink.ToLower();

                var isWebLinkExists = Shortcuts.Any(x => !string.IsNullOrEmpty(x.PathOrLink) && x.PathOrLink.ToLower() == webLinkToCompare);

                if (!isWebLinkExists)
                {
                    var shortcut = _shortcutCreator.GetWebShortcut(_addWebShortcutViewModel.WebLink);
                    Shortcuts.Add(shortcut);
                    _isDirty = true;
                }
            }
        }

        public void RemoveFromShortcutList()
        {
            if (SelectedShortcut != null)
            {
                // The default shortcut image is shared, so it is never queued for deletion.
                var fullImageLocation = _shortcutConsts.DefaultShortcutLocation.ToString();

                if (!string.IsNullOrEmpty(SelectedShortcut.IconPath) && SelectedShortcut.IconPath.ToLower() != fullImageLocation.ToLower())
                {
                    // The count includes the entry being removed, so 1 means no other shortcut
                    // uses this icon; if two entries share it, nothing is queued.
                    var referenceForSameIconPath = Shortcuts.Count(x => !string.IsNullOrEmpty(x.IconPath) && x.IconPath.ToLower() == SelectedShortcut.IconPath.ToLower());

                    if (referenceForSameIconPath == 1)
                    {
                        // we then should remove the icon, but wait until save is clicked)
                        _removedIcons.Add(SelectedShortcut.IconPath);
                    }
                }

                // Before the removed object leaves the list, its icon path is reset to the default
                // image.
                SelectedShortcut.IconPath = fullImageLocation;

                Shortcuts.Remove(SelectedShortcut);
                _isDirty = true;
            }
        }

        public void SaveChanges()
        {
            // The VPN-connect flag is written on every save, even when the list is unchanged.
            _settingsService.ShowShortcutsAfterVPNConnects = ShowShortcutsAfterVPNConnects;

            // An open post-connection hint is closed once shortcuts are set to show after
            // connecting.
            if (_postConnectionHintViewModel.IsActive && _settingsService.ShowShortcutsAfterVPNConnects)
            {
                _postConnectionHintViewModel.TryClose();
            }

            if (_isDirty)
            {
                // Set before settings are written, so the constructor's observer skips the change
                // this method produces.
                _isSaving = true;

                LogAndSetTheShortcuts(Shortcuts.ToArray(), "Saving changes");

                // now we commit any changes
                _shortcutCreator.CommitChanges();

                // Each queued icon is deleted by file name from the shortcut image folder in the
                // private area, whatever folder its stored path names. The queue is not emptied
                // here; the next activation clears it because _isDirty is then false.
                _diskIOService.DeleteFiles(_removedIcons.Select(x => new DiskLocation(DiskArea.Private, _shortcutConsts.ShortcutImageFolderSubPath, _diskIOService.GetFileName(x)))
                                                        .ToList());

                _isDirty = false;
                _isSaving = false;
            }
        }

        public void CancelChanges()
        {
            // Only the creator's pending work and the dirty flag are reset; the list itself is
            // reloaded from settings at the next activation.
            _shortcutCreator.CancelChanges();
            _isDirty = false;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The creator is reset on every activation, even when unsaved edits are kept.
            _shortcutCreator.Reset();
            // When edits are unsaved, the list, the flag and the icon queue are left as they were.
            if (!_isDirty)
            {
                Shortcuts.Clear();
                _settingsService.Shortcuts?.ToList().ForEach(x => Shortcuts.Add(x));
                ShowShortcutsAfterVPNConnects = _settingsService.ShowShortcutsAfterVPNConnects;
                _removedIcons.Clear();
            }

            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// A web shortcut's icon finished; its icon path is written straight into saved settings,
        /// matched by link, else by name.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(CreatingWebShortcutCompletedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            if (_settingsService.Shortcuts != null)
            {
                // Works on a copy of the saved list: it changes the matching item, then writes the
                // whole array back. The link is compared ignoring case and the name exactly.
                var shortcuts = _settingsService.Shortcuts.ToList();

                var matchedShortcut = shortcuts.FirstOrDefault(x => string.Equals(x.PathOrLink, message.Shortcut.PathOrLink, StringComparison.OrdinalIgnoreCase))
                                      ?? shortcuts.FirstOrDefault(x => x.Name == message.Shortcut.Name);

                if (matchedShortcut != null)
                {
                    matchedShortcut.IconPath = message.Shortcut.IconPath;

                    LogAndSetTheShortcuts(shortcuts.ToArray(), "Handling 'CreatingWebShortcutCompletedevent'");
                }
            }

            // A finished icon path is taken off the deletion queue, so a later save does not
            // delete the new file.
            if (_removedIcons.Contains(message.Shortcut.IconPath))
            {
                _removedIcons.Remove(message.Shortcut.IconPath);
            }

            // Raises a change notification under a name that no property of this class has, for
            // listeners that watch that string.
            NotifyOfPropertyChange("CreatingWebShortcutCompleted");
        }

        /// <summary>
        /// Rejects a chosen executable in three cases: its folder is empty, its folder contains the
        /// parent of this application's folder (ignoring case), or its path is already in the list.
        /// For example, with the app in C:\P\App\bin, the parent is C:\P\App, so
        /// C:\P\App\Tools\x.exe is rejected.
        /// </summary>
        private bool IsValidApp(string path)
        {
            // Worked out once and cached for later calls.
            if (string.IsNullOrEmpty(_executingAssemblyPath))
            {
                _executingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                _executingAssemblyPath = new DirectoryInfo(_executingAssemblyPath).Parent.FullName;
            }

            var directory = Path.GetDirectoryName(path);

            // In general, we block any activity with the application's parent directory, and its subdirectories
            if (string.IsNullOrEmpty(directory) || directory.ToLower().Contains(_executingAssemblyPath.ToLower()) || directory.ToLower() == _executingAssemblyPath.ToLower() ||
                _shortcuts.Any(x => x.PathOrLink.ToLower() == path.ToLower()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the array to settings, then reads it back and logs it as JSON, or as 'null' when
        /// settings hold none.
        /// </summary>
        private void LogAndSetTheShortcuts(ShortcutInfo[] shortcutInfos, string logDescription)
        {
            _settingsService.Shortcuts = shortcutInfos;

            var shortCutsData = _settingsService.Shortcuts == null ? "null" : _settingsService.Shortcuts.ToJson();
            Log.Info(logDescription + " with the data : " + shortCutsData);
        }
    }
}
