/*
 * Backs the dialog that adds a Wi-Fi network name to a trusted list the caller supplies. On
 * activation it prefills the name with the currently connected network unless that network is
 * already trusted. OK appends the typed name and closes the dialog with a true result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.Options
{
    public class AddNetworkViewModel : Screen
    {
        private readonly IWifiService _wifiService;
        /// <summary>
        /// The caller's list is changed in place and must be assigned before activation, because
        /// OnActivateAsync and OkButton both call Contains on it.
        /// </summary>
        private ObservableCollection<string> _trustedNetworks;
        private string _networkName;

        public AddNetworkViewModel(IWifiService wifiService)
        {
            _wifiService = wifiService;
            WindowTitle = LanguageHelper.ReadKey("options.connections_add_network_dialog.title");
        }

        public ObservableCollection<string> TrustedNetworks
        {
            get { return _trustedNetworks; }
            set { _trustedNetworks = value; }
        }

        public string WindowTitle { get; private set; }

        public string NetworkName
        {
            get { return _networkName; }
            set
            {
                _networkName = value;
                NotifyOfPropertyChange(() => NetworkName);
            }
        }

        public void OkButton()
        {
            // Empty names and duplicates are skipped, but the dialog still closes with true.
            if (!String.IsNullOrEmpty(NetworkName) && !TrustedNetworks.Contains(NetworkName))
            {
                TrustedNetworks.Add(NetworkName);
            }
            this.TryClose(true);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            var connectedWifiName = _wifiService.GetConnectedWifiName();
            // Example: if the machine is connected to HomeNet and HomeNet is already trusted, the
            // field is cleared instead of prefilled.
            if (!String.IsNullOrEmpty(connectedWifiName) && !TrustedNetworks.Contains(connectedWifiName))
            {
                NetworkName = connectedWifiName;
            }
            else
            {
                NetworkName = string.Empty;
            }

            await base.OnActivateAsync(cancellationToken);
        }

    }
}
