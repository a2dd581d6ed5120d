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
    /// Keeps every child screen active at once, so the hint can be activated alongside the shortcut
    /// items.
    /// </summary>
    public class ShortcutsViewModel : Conductor<IScreen>.Collection.AllActive, IShortcutsViewModel
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of this view model.
        /// </summary>
        private static readonly object _locker = new object();

        private readonly ISettingsService _settingsService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IShortcutInitializer _shortcutInitialiser;

        private ObservableCollection<IShortcutViewModelBase> _shortcuts;
        private bool _cancelAnimation;

        public ShortcutsViewModel(ISettingsService settingsService, IAppWindowManager appWindowManager, IShortcutsHintViewModel hint, IShortcutInitializer shortcutInitialiser)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _appWindowManager = appWindowManager ?? throw new ArgumentNullException(nameof(appWindowManager));
            _shortcutInitialiser = shortcutInitialiser ?? throw new ArgumentNullException(nameof(shortcutInitialiser));
            Hint = hint ?? throw new ArgumentNullException(nameof(hint));

            // Load the shortcuts from settings when they're updated
            _settingsService
                .ObserveProperty(x => x.Shortcuts)
                .Subscribe(shortcuts =>
                {
                    // Each settings change rebuilds the list from scratch, so earlier entries
                    // never linger next to the new ones.
                    Shortcuts.Clear();
                    // A null result leaves the list empty instead of throwing.
                    var connected = _shortcutInitialiser.PrepareShortcuts(shortcuts);
                    if (connected != null)
                    {
                        connected.ForEach(s => Shortcuts.Add(s));
                    }
                });

            // Names are hidden while the hint is active so they don't overlap the hint popup.
            Hint.ObserveProperty(x => x.IsActive).Subscribe(isActive =>
            {
                foreach (var shortcut in Shortcuts.OfType<IShortcutViewModel>())
                {
                    shortcut.CanShowName = !isActive;
                }
            });

            // Observe when new shortcut is added to Shortcuts
            Shortcuts.CollectionChanged += (s, e) =>
            {
                // Only single-item adds are handled; a batch add or a replace leaves CanShowName
                // unchanged on the new items.
                if (e.Action == NotifyCollectionChangedAction.Add &&
                    e.NewItems is {Count: 1})
                {
                    // Check for shortcut
                    if (e.NewItems[0] is IShortcutViewModel shortcuts)
                    {
                        // Set show the shortcut name based on the current state on shortcut hint popup
                        shortcuts.CanShowName = !Hint.IsActive;
                    }
                }
            };
        }


        public bool CancelAnimation
        {
            get => _cancelAnimation;
            set => this.SetProperty(ref _cancelAnimation, value);
        }

        public IShortcutsHintViewModel Hint { get; }

        /// <summary>
        /// Created on first read, so the constructor's subscriptions and handler can use it before
        /// any shortcut is loaded.
        /// </summary>
        public ObservableCollection<IShortcutViewModelBase> Shortcuts => _shortcuts ?? (_shortcuts = new ObservableCollection<IShortcutViewModelBase>());

        /// <summary>
        /// Uninstalled apps are pruned and icon fetches retried before activation, so the hint
        /// check below sees the current list.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Check for uninstalled apps and removed shortcuts
            _shortcutInitialiser.RemoveUninstalledAppsShortcuts();

            // Check if there're shortcuts icons to fetch, and retry
            _shortcutInitialiser.RetryFetchFavIcons();

            await base.OnActivateAsync(cancellationToken);

            // Show the shortcuts hint if it has not been shown yet
            if (!_settingsService.HasShortcutsHintBeenShown)
            {
                // Check if it is first time user edit view and  just have Add new shortcut
                var noShortcuts = Shortcuts.Any(x => x.GetType() == typeof(AddShortcutViewModel));
                // True when any item is an AddShortcutViewModel, not only when that is the sole
                // item.
                if (noShortcuts)
                {
                    // Show first time user experience tour guide
                    this.ActivateItem(Hint);
                }
            }
        }

        public void Edit()
        {
            _appWindowManager.ShowOptions((int)Options.OptionsTab.Shortcuts);
        }
    }
}
