/*
 * Keeps a list of trusted Wi-Fi names and shows it, with the current connection, on the network
 * options page. The list is rebuilt from `Preferences` whenever the screen activates, whenever a
 * network is added or removed, and whenever the Wi-Fi service reports a new connected network name
 * while the screen is active. Each rebuild places one special entry at index 0: either the
 * connected network or a "no network" placeholder. `WifiNetwork` items turn their trusted and
 * first-line flags into button or label visibility and display text. `Preferences` must be set
 * before any refresh runs.
 */
namespace BrabeZa.Client.Windows.Options.Network
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive.Linq;
    using Caliburn.Micro;
    using BrabeZa.Client.Engine;
    using BrabeZa.Client.Windows.Managers;
    using BrabeZa.Client.Windows.Managers.Urls;
    using BrabeZa.Client.Windows.Platform.Browsers;
    using BrabeZa.Utils;
    using Languages;
    using static System.Reactive.Disposables.Disposable;

    public class NetworkOptionsViewModel : Screen, IPreferenceEditingViewModel, INetworkOptionsViewModel
    {
        /// <summary>
        /// The window manager and browser are stored here but not used by any code in this class.
        /// </summary>
        private readonly IWindowManager _windowManager;
        private readonly IUserWebBrowser _browser;
        private readonly IWifiService _wifiService;

        private string _connectedWifiName;

        private WifiNetwork _selectedNetwork;
        private ObservableCollection<WifiNetwork> _networksOnUI;
        private Preferences _preferences;

        public NetworkOptionsViewModel(IWindowManager windowManager,
                IUserWebBrowser browser,
                ISyncContext syncContext,
                IWifiService wifiService)
        {
            _windowManager = windowManager;
            _browser = browser;
            _wifiService = wifiService;

            // The filter drops null names and names equal to the last one read by a refresh, so a
            // repeated report does not rebuild the list. The handler runs on the dispatcher
            // scheduler because it changes a collection bound to the UI.
            wifiService.ObserveProperty(x => x.ConnectedWifiName)
                .Where(x => x != null && x != _connectedWifiName)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(name =>
                {
                    // Skipped until `Preferences` is assigned and the screen is active, because
                    // the refresh dereferences `Preferences`. Activation performs its own refresh.
                    if (Preferences != null && IsActive)
                    {
                        RefreshNetworkUIControls();
                    }
                });
        }

        public Preferences Preferences
        {
            get => _preferences;
            set
            {
                if (_preferences != value)
                {
                    _preferences = value;
                    NotifyOfPropertyChange(() => Preferences);
                }
            }
        }

        public WifiNetwork SelectedNetwork
        {
            get => _selectedNetwork;
            set
            {
                _selectedNetwork = value;
                NotifyOfPropertyChange(() => SelectedNetwork);
                // Removal depends on the selection, so its enabled state is re-raised with every
                // selection change.
                NotifyOfPropertyChange(() => IsRemoveFromListEnabled);
            }
        }

        /// <summary>
        /// Requires a selection whose name is currently in the trusted list. This also guards
        /// `RemoveFromTheList`, which dereferences both `SelectedNetwork` and `TrustedWifiNetworks`
        /// without checks.
        /// </summary>
        public bool IsRemoveFromListEnabled => SelectedNetwork != null
            && Preferences != null
            && Preferences.TrustedWifiNetworks != null
            && Preferences.TrustedWifiNetworks.ToList().Any(x => x == SelectedNetwork.Name);

        /// <summary>
        /// Created lazily and never replaced, so the view can bind to the same collection while
        /// refreshes clear and refill it.
        /// </summary>
        public ObservableCollection<WifiNetwork> NetworksOnUI => _networksOnUI ?? (_networksOnUI = new ObservableCollection<WifiNetwork>());

        public void AddToTrusted(WifiNetwork network)
        {
            if (Preferences.TrustedWifiNetworks == null)
            {
                // A null trusted list is replaced with an empty array so the append below has
                // something to copy.
                Preferences.TrustedWifiNetworks = new string[0];
            }

            var currentNetworks = Preferences.TrustedWifiNetworks.ToList();
            currentNetworks.Add(network.Name);
            // A new array is assigned instead of changing the old one in place.
            Preferences.TrustedWifiNetworks = currentNetworks.ToArray();
            RefreshNetworkUIControls();
        }

        public void RemoveFromTheList()
        {
            var currentNetworks = Preferences.TrustedWifiNetworks.ToList();
            // `List.Remove` deletes only the first entry with this name.
            currentNetworks.Remove(SelectedNetwork.Name);
            Preferences.TrustedWifiNetworks = currentNetworks.ToArray();
            RefreshNetworkUIControls();
        }

        /// <summary>
        /// Rebuilds `NetworksOnUI` from scratch. For example, with trusted ["Office", "Cafe"] and
        /// connected "Office", the sorted list is Cafe, Office, and Office is then moved to index 0
        /// as the first line. With connected "Lab" instead, a new Lab entry is inserted at index 0
        /// ahead of Cafe and Office.
        /// </summary>
        private void RefreshNetworkUIControls()
        {
            if (!Preferences.AutomaticallyConnectWithTrustedNetworks)
            {
                // The selection is cleared only when automatic connection on trusted networks is
                // off. Otherwise the old object stays selected even though the list below is
                // refilled with new instances.
                SelectedNetwork = null;
            }

            // Stored here as well, so the constructor's filter can compare later reports against
            // it.
            _connectedWifiName = _wifiService.GetConnectedWifiName();

            NetworksOnUI.Clear();
            if (Preferences.TrustedWifiNetworks != null)
            {
                Preferences.TrustedWifiNetworks.ToList().OrderBy(x => x)
                    .ToList()
                    .ForEach(x => NetworksOnUI.Add(new WifiNetwork(x, true, false, false)));
            }

            if (!string.IsNullOrEmpty(_connectedWifiName))
            {
                if (NetworksOnUI.Any(x => x.Name == _connectedWifiName))
                {
                    // `Single` expects the name to appear exactly once in the list.
                    var network = NetworksOnUI.Single(x => x.Name == _connectedWifiName);
                    NetworksOnUI.Remove(network);
                    NetworksOnUI.Insert(0, network);
                    // Set after creation, so its setter raises `TextOnUI` and the "current
                    // network" suffix appears.
                    network.IsFirstLine = true;
                }
                else
                {
                    var isChecked = Preferences.TrustedWifiNetworks != null &&
                                    Preferences.TrustedWifiNetworks.Contains(_connectedWifiName);
                    NetworksOnUI.Insert(0, new WifiNetwork(_connectedWifiName, isChecked, true, false));
                }
            }
            else
            {
                // With no connected network, a placeholder with an empty name marks the top row.
                // `IsNoNetwork` hides both its button and its label.
                NetworksOnUI.Insert(0, new WifiNetwork("", false, true, true));
            }

            // Trust membership may have changed, so removal availability is re-evaluated.
            NotifyOfPropertyChange(() => IsRemoveFromListEnabled);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The list is rebuilt before base activation, so it is current when the view is shown.
            RefreshNetworkUIControls();
            await base.OnActivateAsync(cancellationToken);
        }
    }

    /// <summary>
    /// One row in the network list. Its flags decide whether an "add" button or a "trusted" label
    /// shows, and what text the row displays.
    /// </summary>
    public class WifiNetwork : PropertyChangedBase
    {
        private bool _isTrusted;
        private bool _IsFirstLine;

        public WifiNetwork(string name, bool isTrusted, bool isFirstLine, bool isNoNetwork)
        {
            Name = name;
            IsTrusted = isTrusted;
            IsFirstLine = isFirstLine;
            IsNoNetwork = isNoNetwork;
        }

        public string Name { get; set; }

        public bool IsTrusted
        {
            get => _isTrusted;
            set
            {
                _isTrusted = value;
                // Button and label visibility depend on the trusted flag, so both are re-raised
                // when it changes.
                NotifyOfPropertyChange(() => IsButtonVisible);
                NotifyOfPropertyChange(() => IsLabelVisible);
            }
        }

        public bool IsFirstLine
        {
            get => _IsFirstLine;
            set
            {
                _IsFirstLine = value;
                NotifyOfPropertyChange(() => TextOnUI);
            }
        }

        public bool IsNoNetwork { get; set; }

        /// <summary>
        /// A non-placeholder row shows the button when untrusted and the label when trusted, never
        /// both.
        /// </summary>
        public bool IsButtonVisible => !IsNoNetwork && !IsTrusted;

        public bool IsLabelVisible => !IsNoNetwork && IsTrusted;

        /// <summary>
        /// The placeholder shows localized "no network" text. The first-line row shows its name
        /// followed by a localized "current network" suffix. Any other row shows only its name.
        /// </summary>
        public string TextOnUI
        {
            get
            {
                if (IsNoNetwork)
                {
                    return LanguageHelper.ReadKey("options.connections_no_network.text");
                }

                if (!IsFirstLine)
                {
                    return Name;
                }
                else
                {
                    return $"{Name} {LanguageHelper.ReadKey("options.connections_current_network.text")}";
                }
            }
        }
    }
}
