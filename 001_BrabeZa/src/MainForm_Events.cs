/*
 * Holds the UI side of the connection flow. ShowView is the single switch between panel cards and
 * marshals itself onto the UI thread, so worker threads call it directly. Server buttons are
 * rebuilt from the config manager's clusters filtered by the current protocol, and recent clusters
 * are saved in settings by name. Before each RAS dial the phone book entry and dialer credentials
 * are rebuilt. OvpnDisconnectOrFailed is the shared teardown that proxy and RAS events both route
 * through; exit, auto-connect, option saving and the optimizer button complete the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Timers;
using System.Windows.Forms;
using DotRas;
using BrabeZa.Managers;
using BrabeZa.Properties;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace BrabeZa
{
    public partial class MainForm
    {
        /// <summary>
        /// errorView only matters for the ConnectionError view.
        /// </summary>
        private void ShowView(View view, ConnectionErrorPanel.Error errorView = ConnectionErrorPanel.Error.Default)
        {
            // Calls can arrive from workers after the form has closed; a disposed form is left
            // alone.
            if (IsDisposed) return;

            if (cardLayoutPanel.InvokeRequired)
            {
                // Invoked on the control tested: under Mono the form's own InvokeRequired is false
                // while its handle is being created, and the form's Invoke would call this again here.
                cardLayoutPanel.Invoke(new MethodInvoker(() => ShowView(view, errorView)));
                return;
            }

            // Re-showing the current view does nothing, so the Connected labels and the error
            // message refresh only on a change of view. _currentView starts at Dummy, so the first
            // call for a real view goes through.
            if (view == _currentView) return;

            _currentView = view;
            if (view == View.Connected)
            {
                _connectedPanel.ServerLocation = @"to " + _currentCluster.name;
                _connectedPanel.CountryImage = _currentCluster.Icon;
            }
            else if (view == View.ConnectionError)
            {
                _connectionErrorPanel.SetErrorMessage(errorView);
            }
            cardLayoutPanel.ShowView(view);

            // The header follows the view: options only on NotConnected, the like button only when
            // connected, and the speed test title only on SpeedTest.
            optionsButton.Visible = view == View.NotConnected;
            likeButton.Visible = view == View.Connected;
            _speedTestLabel.Visible = view == View.SpeedTest;
        }
        #region Init Controls
        /// <summary>
        /// Rebuilds the recent buttons. Saved names are matched against current clusters, dropping
        /// any that no longer exist or lack the current protocol (udp in auto mode). The list is
        /// then topped up to three from filteredClusters in their order. Example: saved [A, B] with
        /// A gone gives [B] plus the first two other clusters. With no saved recents, the list
        /// stays empty.
        /// </summary>
        private void ReloadRecentButtons(IEnumerable<ServerCluster> filteredClusters)
        {
            _recentClusters = new List<ServerCluster>(3);
            ServerCluster[] allClustersArray = null;
            if (Settings.Default.RecentConnections != null)
            {
                foreach (string recent in Settings.Default.RecentConnections)
                {
                    if (allClustersArray == null)
                    {
                        allClustersArray = _configManager.Clusters;
                    }
                    ServerCluster line = allClustersArray.FirstOrDefault(c => recent.Equals(c.name));
                    if (line == null) continue;
                    if (!line.IsProtocolSupports(_useAutoProtocol ? ServerProtocol.udp : _vpnProtocol)) continue;

                    // The first usable recent becomes the auto-connect target only if none is set
                    // yet, so later reloads keep the first choice.
                    if (_autoConnectCluster == null)
                    {
                        _autoConnectCluster = line;
                    }
                    _recentClusters.Add(line);
                }
                if (_autoConnectCluster == null)
                {
                    // With no usable recent, auto-connect falls back to BestLocation.
                    _autoConnectCluster = BestLocation;
                }

                if (_recentClusters.Count < 3)
                {
                    int curCount = _recentClusters.Count;
                    foreach (ServerCluster line in filteredClusters)
                    {
                        if (_recentClusters.Contains(line)) continue;
                        if (!line.IsProtocolSupports(_useAutoProtocol ? ServerProtocol.udp : _vpnProtocol)) continue;

                        _recentClusters.Add(line);
                        if (++curCount >= 3)
                        {
                            break;
                        }
                    }
                }
            }

            _notConnectedPanel.UpdateRecentButtons(_recentClusters);
        }

        private void ReloadButtonsPanels()
        {
            ReloadButtonsPanelContent(_notConnectedPanel.AllClustersListPanel, AllClusters);
            ReloadButtonsPanelContent(_notConnectedPanel.RecommendedClustersListPanel, RecommendedClusters);
            _notConnectedPanel.AutoConnectButton.Enabled = BestLocation != null;
            ReloadRecentButtons(AllClusters);
        }

        /// <summary>
        /// Clears the panel and refills it: the optimizer button first when smart DNS addresses
        /// exist, then one button per cluster that starts a connection on click.
        /// </summary>
        private void ReloadButtonsPanelContent(ScrollableTablePanel panel, IEnumerable<ServerCluster> clusters)
        {
            panel.RemoveAll();

            AddVideoStreamingOptimizerButton(panel);

            foreach (ConnectButton btn in clusters.Select(cl => new ConnectButton(cl) { Font = Font12, Margin = new Padding(0, 1, 0, 1) }))
            {
                btn.Click += (s, e) => StartConnecting(((ConnectButton)s).ServerCluster);
                SetConnectButtonState(btn);
                panel.AddControl(btn);
            }
        }

        /// <summary>
        /// Shows or hides the user message and its button. A null message hides both and clears the
        /// URL used by UserMsgButton_Click.
        /// </summary>
        private void SetPerUserMessage(UserMessage userMsg)
        {
            _perUserMsgVisibility = userMsg != null;
            var msgText = userMsg != null ? userMsg.message_string : string.Empty;
            _perUserMsgText = OptionallyTruncateText(msgText, PerUserMsgTextMaxLen);
            _userMessageLabel.Text = _perUserMsgText;
            // Right-aligns the label at x = 620, 3 px left of the button at x = 623, and centres
            // it on the button's height, 2 px lower.
            _userMessageLabel.Left = 620 - _userMessageLabel.Width;
            _userMessageLabel.Top = _userMessageButton.Top + _userMessageButton.Height / 2 - _userMessageLabel.Height / 2 + 2;
            _userMessageLabel.Visible = _perUserMsgVisibility;
            var btnText = userMsg != null ? userMsg.button_string : string.Empty;
            _perUserBtnText = OptionallyTruncateText(btnText, PerUserBtnTextMaxLen);
            _userMessageButton.Text = _perUserBtnText;
            _userMessageButton.Visible = _perUserMsgVisibility;
            _perUserMsgUrl = userMsg != null ? userMsg.button_url : string.Empty;
        }

        /// <summary>
        /// Text of at most maxLen characters is returned unchanged; longer text keeps maxLen - 2
        /// characters plus "...". Example with maxLen 15: a 20-character string becomes 13
        /// characters and "...", 16 in all.
        /// </summary>
        private string OptionallyTruncateText(string rawText, int maxLen)
        {
            if (rawText.Length <= maxLen)
                return rawText;
            return string.Format("{0}...", rawText.Substring(0, maxLen - 2));
        }

        /// <summary>
        /// Copies the options panel into settings and the protocol fields, then writes the protocol
        /// name in the form LoadActivatedApp reads. The settings file itself is written by
        /// Settings.Default.Save in SaveRecents or on close.
        /// </summary>
        private void SaveOptions()
        {
            Settings.Default.AutoConnect = _optionsPanel.AutoConnect;
            Settings.Default.UseVpnDns = _optionsPanel.UseVpnDns;
            Settings.Default.UseOnlyVpnConnection = _optionsPanel.UseOnlyVpnConnection;
            SetProtocol(_optionsPanel.SelectedProtocol);
            Settings.Default.DetectProxy = _optionsPanel.AutoDetectProxy;

            string protocolName;
            if (_useAutoProtocol)
            {
                protocolName = ProtocolToNameMap[ServerProtocol.auto];
            }
            else if (_vpnProtocol == ServerProtocol.pptp_l2tp_ipsec)
            {
                // The combined protocol has no name of its own, so the PPTP flag picks "pptp" or
                // "l2tp".
                protocolName = _usePptpProtocol
                    ? ProtocolToNameMap[ServerProtocol.pptp_ipsec]
                    : ProtocolToNameMap[ServerProtocol.l2tp_ipsec];
            }
            else
            {
                protocolName = ProtocolToNameMap[_vpnProtocol];
            }
            Settings.Default.Protocol = protocolName;
        }

        /// <summary>
        /// Updates _useAutoProtocol, _vpnProtocol and _usePptpProtocol for the chosen protocol. The
        /// server buttons are rebuilt only when the effective choice changed, since the cluster
        /// lists are filtered on it.
        /// </summary>
        private void SetProtocol(ServerProtocol protocol)
        {
            if (protocol == ServerProtocol.auto)
            {
                if (!_useAutoProtocol)
                {
                    _useAutoProtocol = true;
                    _vpnProtocol = ServerProtocol.udp;
                    ReloadButtonsPanels();
                    if (OpenVpnProtocols.Contains(protocol))
                    {
                        UpdateButtonStates();
                    }
                }
            }
            else
            {
                _useAutoProtocol = false;
                if (protocol == ServerProtocol.l2tp_ipsec || protocol == ServerProtocol.pptp_ipsec)
                {
                    // Reload when coming from another protocol or when switching between PPTP and
                    // L2TP, which share pptp_l2tp_ipsec.
                    if (_vpnProtocol != ServerProtocol.pptp_l2tp_ipsec
                        || (_vpnProtocol == ServerProtocol.pptp_l2tp_ipsec && protocol == ServerProtocol.pptp_ipsec && !_usePptpProtocol)
                        || (_vpnProtocol == ServerProtocol.pptp_l2tp_ipsec && protocol == ServerProtocol.l2tp_ipsec && _usePptpProtocol))
                    {
                        _vpnProtocol = ServerProtocol.pptp_l2tp_ipsec;
                        _usePptpProtocol = protocol == ServerProtocol.pptp_ipsec;
                        ReloadButtonsPanels();
                        if (OpenVpnProtocols.Contains(protocol))
                        {
                            UpdateButtonStates();
                        }
                    }
                }
                else
                {
                    if (_vpnProtocol != protocol)
                    {
                        _vpnProtocol = protocol;
                        ReloadButtonsPanels();
                        if (OpenVpnProtocols.Contains(protocol))
                        {
                            UpdateButtonStates();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A cluster button is enabled when the cluster supports the current protocol.
        /// </summary>
        private void SetConnectButtonState(ConnectButton cb)
        {
            cb.Enabled = _vpnProtocol == ServerProtocol.auto || cb.ServerCluster.IsProtocolSupports(_vpnProtocol);
        }

        private void UpdateButtonStates()
        {
            foreach (Control cnt in _notConnectedPanel.AllClustersListPanel.ScrollControls)
            {
                // The Video Streaming Optimizer button, first in the list, has no cluster.
                if (((ConnectButton)cnt).ServerCluster == null) continue;
                SetConnectButtonState((ConnectButton)cnt);
            }
        }

        /// <summary>
        /// Replaces the saved names with the current recents in order and saves the settings file;
        /// the collection is created on first use.
        /// </summary>
        private void SaveRecents()
        {
            if (Settings.Default.RecentConnections == null)
            {
                Settings.Default.RecentConnections = new System.Collections.Specialized.StringCollection();
            }
            Settings.Default.RecentConnections.Clear();
            foreach (ServerCluster cl in _recentClusters)
            {
                Settings.Default.RecentConnections.Add(cl.name);
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// Moves cl to the front of the recents, removing an earlier entry with the same name and
        /// keeping at most three. Example: [A, B, C] plus B gives [B, A, C]; plus D gives [D, A, B,
        /// C], trimmed to [D, A, B].
        /// </summary>
        private void AddRecentCluster(ServerCluster cl)
        {
            for (int i = _recentClusters.Count - 1; i >= 0; i--)
            {
                ServerCluster line = _recentClusters[i];
                if (line.name.Equals(cl.name))
                {
                    _recentClusters.RemoveAt(i);
                    break;
                }
            }
            _recentClusters.Insert(0, cl);
            if (_recentClusters.Count > 3)
            {
                _recentClusters.RemoveAt(3);
            }

            _notConnectedPanel.UpdateRecentButtons(_recentClusters);
        }

        #endregion Init Controls

        #region Timer Callbacks
        /// <summary>
        /// Runs on a thread-pool thread when ConnectToServer's timeout elapses before the timer is
        /// disposed. For tcp and udp it marks the status Timeout and disconnects the proxy; for RAS
        /// it aborts the dial and hangs up any connection.
        /// </summary>
        private void ConnectionResetTimerCallback(Object stateInfo)
        {
            AppUtils.LogManager.TraceMessage("Connection timeout reached, disconnecting OpenVPN");
            if (OpenVpnProtocols.Contains(_vpnProtocol))
            {
                _vpnStatus = VpnStatus.Timeout;
                _ovpnProxy.Disconnect(true);
            }
            else
            {
                rasDialer.DialAsyncCancel();
                if (_rasConnection != null)
                {
                    _rasConnection.HangUp();
                    _rasConnection = null;
                }
            }
        }
        #endregion
        /// <summary>
        /// Dials a RAS connection. pptp_l2tp_ipsec servers are reached by IP address and SSTP
        /// servers by DNS name. The phone book entry is rebuilt and the dialer pointed at it first;
        /// the result arrives later in RasDialer_DialCompleted.
        /// </summary>
        private void ConnectToVpnServer(ServerCluster cluster, Server server)
        {
            string serverAddress = (server.protocol == ServerProtocol.pptp_l2tp_ipsec)
                ? server.ip
                : server.dns_name;
            AppUtils.LogManager.LogCommonAndTraceMessage("Starting {0} connection to server : {1}",
                server.protocol == ServerProtocol.pptp_l2tp_ipsec ? (_usePptpProtocol ? "PPTP" : "L2TP/IPSec") : "SSTP", serverAddress);
            InitPhonebookEntry(cluster, server, serverAddress);
            InitRasDialer(cluster);

            AppUtils.LogManager.LogCommonAndTraceMessage("Establishing vpn connection...");
            _vpnStatus = VpnStatus.Connecting;
            // A dial that fails to start is only logged; the caller still goes on to wait on
            // _connectionSemaphore.
            try
            {
                rasDialer.DialAsync();
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while trying to connect to VPN server. {0}", ex);
            }
        }

        /// <summary>
        /// Recreates the phone book and replaces its entries with one VPN entry named after the
        /// cluster, the name InitRasDialer sets as EntryName. Strategy and device follow the
        /// protocol: PPTP or L2TP for pptp_l2tp_ipsec by the PPTP flag, otherwise SSTP.
        /// </summary>
        private void InitPhonebookEntry(ServerCluster cluster, Server server, string serverAddress)
        {
            string vpnType;
            RasVpnStrategy rasVpnStrategy = RasVpnStrategy.L2tpOnly;

            phoneBook.Dispose();
            phoneBook = new RasPhoneBook(components);
            phoneBook.Open();

            phoneBook.Entries.Clear();
            if (server.protocol == ServerProtocol.pptp_l2tp_ipsec)
            {
                if (_usePptpProtocol)
                {
                    vpnType = "(PPTP)";
                    rasVpnStrategy = RasVpnStrategy.PptpOnly;
                }
                else
                {
                    vpnType = "(L2TP)";
                    rasVpnStrategy = RasVpnStrategy.L2tpOnly;
                }
            }
            else
            {
                vpnType = "(SSTP)";
                rasVpnStrategy = RasVpnStrategy.SstpOnly;
            }

            RasDevice device = RasDevice.GetDeviceByName(vpnType, RasDeviceType.Vpn, false);
            RasEntry entry = RasEntry.CreateVpnEntry(cluster.name, serverAddress, rasVpnStrategy, device);
            // Only the combined PPTP/L2TP protocol uses a pre-shared key; the option is set before
            // the entry is added, and the secret is stored after.
            if (server.protocol == ServerProtocol.pptp_l2tp_ipsec)
            {
                entry.Options.UsePreSharedKey = true;
            }

            phoneBook.Entries.Add(entry);

            if (server.protocol == ServerProtocol.pptp_l2tp_ipsec)
            {
                entry.UpdateCredentials(RasPreSharedKey.Client, server.ipsec_preshared_secret);
            }
        }

        /// <summary>
        /// The subscription login and password are trimmed before they reach the dialer.
        /// </summary>
        private void InitRasDialer(ServerCluster cluster)
        {
            rasDialer.EntryName = cluster.name;
            rasDialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
            string login = _configManager.Subscription.username.Trim();
            string password = _configManager.Subscription.password.Trim();
            rasDialer.Credentials = new NetworkCredential(login, password);
        }

        /// <summary>
        /// Writes a header into the common log that StartConnecting has just cleared: client
        /// version, OS, time, masked activation code, and cluster list version and download date.
        /// </summary>
        private void LogCommonInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;

            AppUtils.LogManager.LogCommonAndTraceMessage(@"BrabeZa client version: " + AppVersion);

            AppUtils.LogManager.LogCommonAndTraceMessage(string.Format(@"Operating System: {0} ({1})", os.VersionString, vs));
            AppUtils.LogManager.LogCommonAndTraceMessage(string.Format(@"Timestamp: {0}", DateTime.Now));
            AppUtils.LogManager.LogCommonAndTraceMessage(string.Format(@"Activation code: {0}",
                MaskSecret(CryptoUtils.GetActivationCode())));

            AppUtils.LogManager.LogCommonAndTraceMessage(string.Format(@"Cluster list file version: {0}",
                _configManager.FileVersion));
            AppUtils.LogManager.LogCommonAndTraceMessage(string.Format(@"Cluster list download date: {0}{1}",
                _configManager.LastDownloadDate, Environment.NewLine));
        }

        /// <summary>
        /// Hides all but the last four characters: "ABCDEFGH" becomes "****EFGH". Null, empty, or
        /// four characters or fewer give "****".
        /// </summary>
        private static string MaskSecret(string secret)
        {
            if (string.IsNullOrEmpty(secret) || secret.Length <= 4)
            {
                return "****";
            }
            return new string('*', secret.Length - 4) + secret.Substring(secret.Length - 4);
        }

        /// <summary>
        /// Only hides the window; the tray icon made visible by LoadActivatedApp stays, for
        /// reopening.
        /// </summary>
        private void HideAppAndShowTrayIcon()
        {
            Visible = false;
        }
        /// <summary>
        /// Shows and restores the window from any thread; the tray icon is not changed here.
        /// </summary>
        public void ShowAppAndHideTrayIcon()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowAppAndHideTrayIcon));
                return;
            }
            Visible = true;
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Shared teardown for a dropped or failed connection, reached from proxy events and,
        /// through them, RAS events. The icons are reset on every call; the rest runs once per
        /// session, because a status already Disconnected returns early. It stops the timeout timer
        /// and undoes DNS leak protection, the VPN DNS list and VPN-only routes. With failed set it
        /// also closes the proxy or RAS link; the Disconnected event passes false, since that link
        /// is already down.
        /// </summary>
        private void OvpnDisconnectOrFailed(bool failed = true)
        {
            _usageManager.VpnConnected = false;
            systrayIcon.Icon = Resource.disconnected;

            try
            {
                SetMainFormIcon(DisconnectedIcon);
            }
            catch (Exception e)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Setting of main form icon to disconnect state failed. {0}", e.Message);
            }
            

            if (_vpnStatus == VpnStatus.Disconnected)
            {
                return;
            }
            _vpnStatus = VpnStatus.Disconnected;

            // Disposing keeps the timeout callback from firing after the session has ended.
            if (_connectionTimeoutTimer != null)
            {
                _connectionTimeoutTimer.Dispose();
            }

            if (_dnsLeakManager.IsDnsLeaksPrevented)
            {
                _dnsLeakManager.ReleaseDnsLeaks();
            }
            // The DNS this session pushed ends with it.
            _dnsUtils.VpnDnsAddresses = null;

            if (Settings.Default.UseOnlyVpnConnection)
            {
                _routeTableManager.InitSpecialRoutesOnVpnDisconnect();
            }

            if (failed && OpenVpnProtocols.Contains(_vpnProtocol))
            {
                // The flag is false only in auto mode while the primary attempts are still running
                // (stage AttemptPrimaryConnect or PrimaryConnectFail).
                _ovpnProxy.Disconnect((_connectStage != EConnectStage.AttemptPrimaryConnect && _connectStage != EConnectStage.PrimaryConnectFail) || !_useAutoProtocol);
            }
            else if (failed && _rasConnection != null)
            {
                // A RAS session (e.g. one that connected while the subscription is expired) is hung up too.
                _rasConnection.HangUp();
                _rasConnection = null;
            }

            // Automatic-protocol test modes log the failed attempt number, counted from 1.
            if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolTcp && _vpnProtocol == ServerProtocol.udp)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Connection attempt #{0} failed", _primaryConnectAttempt + 1);
            }
            else if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec && _vpnProtocol == ServerProtocol.udp)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Connection attempt #{0} failed", _primaryConnectAttempt + 1);
            }
            else if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolSstp
                && (_vpnProtocol == ServerProtocol.udp || _vpnProtocol == ServerProtocol.pptp_l2tp_ipsec))
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Connection attempt #{0} failed", _primaryConnectAttempt + 1);
            }
        }
        #region Form events
        /// <summary>
        /// Finishes a cluster list load on the UI thread. It fills the speed test list and
        /// best-location button, enables speed tests, and shows the new-version link and user
        /// message. It then swaps the progress label for the list, rebuilds the buttons, and calls
        /// AutoConnect, which acts only at startup.
        /// </summary>
        private void FinishClusterListLoad()
        {
            if (_notConnectedPanel.InvokeRequired)
            {
                // On the panel, as in ShowView.
                _notConnectedPanel.Invoke(new MethodInvoker(FinishClusterListLoad));
                return;
            }

            _speedTestPanel.InitClusterList(_configManager.Clusters);
            InitBestLocationButton();
            _notConnectedPanel.SpeedTestButton.Enabled = true;
            _notConnectedPanel.NewVersionLabel.Visible = _configManager.NewVersionLocation != null;
            SetPerUserMessage(_configManager.UserMessage);

            if (_notConnectedPanel.ProgressLabel.Visible)
            {
                _notConnectedPanel.ServerListTabPane.Visible = true;
                _notConnectedPanel.ProgressLabel.Visible = false;
            }

            ReloadButtonsPanels();

            AutoConnect();
        }

        /// <summary>
        /// isBestClusterSpesified is true only when a speed test produced a best location;
        /// otherwise BestLocation is shown, or an empty name if there is none.
        /// </summary>
        private void InitBestLocationButton()
        {
            ServerCluster legacyBestCluster = _speedTestPanel.BestLocation;

            bool isBestClusterSpesified = legacyBestCluster != null;
            legacyBestCluster = legacyBestCluster ?? BestLocation;

            string bestClusterName = legacyBestCluster != null
                ? legacyBestCluster.name
                : string.Empty;

            _notConnectedPanel.AutoConnectButton.SetBestLocation(bestClusterName, isBestClusterSpesified);
        }

        /// <summary>
        /// Sets _exitPending first so ShowViewAfterConnectionCancel leaves the view alone while
        /// closing. With a usage session open, the connection is torn down and messages are pumped
        /// until the connect worker clears _connectionInProgress. The worker's Invoke calls need
        /// the UI thread, so a blocking wait here would never end.
        /// </summary>
        private void DisconnectOnExit()
        {
            _exitPending = true;
            if (_usageManager != null)
            {
                if (_usageManager.IsConnected)
                {
                    Disconnect(EConnectStage.DisconnectFromAppExit);
                    while (_connectionInProgress)
                    {
                        Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the first binding containing NdisWanIp to the front of the TCP/IP Bind list in the
        /// registry. Example: [X, Y, NdisWanIp] becomes [NdisWanIp, X, Y]. A missing key, no match,
        /// or a match already first leaves the value as it is; both keys are closed in finally.
        /// </summary>
        private static void MoveNdisWanAdapterToTop()
        {
            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey key = null;
            try
            {
                key = localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\Tcpip\Linkage", true);
                if (key == null)
                {
                    return;
                }
                string[] bindings = (string[])key.GetValue("Bind");
                List<string> list = new List<string>(bindings);
                int pos = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Contains("NdisWanIp"))
                    {
                        pos = i;
                        break;
                    }
                }
                if (pos <= 0)
                {
                    return;
                }
                List<string> newList = new List<string> { list[pos] };
                list.RemoveAt(pos);
                newList.AddRange(list);
                key.SetValue("Bind", newList.ToArray());
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                localMachine.Close();
            }
        }

        /// <summary>
        /// Runs once at startup: clearing _isAppStarting stops later cluster reloads from
        /// reconnecting. It then shows the window and connects to _autoConnectCluster.
        /// </summary>
        private void AutoConnect()
        {
            if (!_isAppStarting || !_autoConnect || _autoConnectCluster == null)
            {
                return;
            }
            _isAppStarting = false;
            ShowAppAndHideTrayIcon();
            StartConnecting(_autoConnectCluster);
        }

        #endregion Form events

        /// <summary>
        /// Adds the optimizer button only when the config supplies smart DNS addresses, and hands
        /// those addresses to the smart DNS manager on the way. ReloadButtonsPanelContent calls
        /// this right after RemoveAll, so the button comes first in the list.
        /// </summary>
        private void AddVideoStreamingOptimizerButton(ScrollableTablePanel panel)
        {
            if (_configManager.SmartDnsAddresses == null || _configManager.SmartDnsAddresses.GetLength(0) == 0)
            {
                return;
            }

            _smartDnsManager.SmartDnsAddresses = _configManager.SmartDnsAddresses;

            ConnectButton optimizerButton = new ConnectButton(ConnectButton.EType.VideoStreamingOptimizer) { Font = Font12, Margin = new Padding(0, 1, 0, 1) };
            optimizerButton.Click += (s, e) => SetSmartDnsMode();
            panel.AddControl(optimizerButton);
        }
        
        private void SetSmartDnsMode()
        {
            ShowView(View.SmartDnsInfo);
        }

        /// <summary>
        /// Shows the reset warning modally, re-entering on the UI thread when called from
        /// elsewhere.
        /// </summary>
        private void ShowSmartDnsResetWarning()
        {
            SmartDnsResetForm form = new SmartDnsResetForm();
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowSmartDnsResetWarning));
                return;
            }

            form.ShowDialog(this);
        }
    }
}
