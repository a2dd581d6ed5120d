/*
 * Runs the connection lifecycle on the connect worker thread, along with the matching teardown.
 * PrimaryConnect works through one protocol, or the auto list, and picks servers through
 * GetServer. For each server it calls ConnectToServer, which resets the manual-reset
 * _connectionSemaphore and blocks until an event handler sets it; a successful session keeps that
 * call blocked until the link drops. ReconnectAfterDisconnect then redials the same server, and
 * WaitConnectionCancel holds the worker until Disconnect's teardown clears
 * _disconnectionInProgress. _connectStage is the shared state machine: these loops and the event
 * handlers both read and overwrite it, so a stage change on one thread steers the other.
 */
using System;
using System.Linq;
using BrabeZa.Properties;

namespace BrabeZa
{
    public partial class MainForm
    {
        /// <summary>
        /// Disabling the cancel button doubles as the "disconnect running" flag, because
        /// _disconnectionInProgress is set to the inverse of isEnabled. Disconnect sets the flag;
        /// the RAS hang-up worker or a Disconnected or ProcessExited event clears it. Passing
        /// clearConnectionInProgress also lets StartConnecting accept a new connection. Callers
        /// include worker threads, so the button update is marshalled with Invoke.
        /// </summary>
        private void SetConnetingCancelButtonEnabled(bool isEnabled, bool clearConnectionInProgress = false)
        {
            if (clearConnectionInProgress)
            {
                _connectionInProgress = false;
            }
            _disconnectionInProgress = !isEnabled;
            if (_connectingPanel.CancelButton.InvokeRequired)
            {
                _connectingPanel.CancelButton.Invoke(new Action(() => { _connectingPanel.CancelButton.Enabled = isEnabled; }));
            }
            else
            {
                _connectingPanel.CancelButton.Enabled = isEnabled;
            }
        }
        /// <summary>
        /// Tears down the current or pending connection. disconnectSource becomes the new
        /// _connectStage, which the connect loops read to stop retrying: PrimaryConnect only moves
        /// on after DisconnectFromError or PrimaryConnectFail, and the reconnect loop only
        /// continues on DisconnectBeforeReconnect.
        /// </summary>
        private void Disconnect(EConnectStage disconnectSource)
        {
            // A second call while a teardown is running returns here, so a double click on Cancel
            // or a config event during teardown does not start a second hang-up.
            if (_disconnectionInProgress)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Attempt to disconnect while disconnecting is in progress...");
                return;
            }

            // Marks the disconnect as running before any teardown starts; PrimaryConnect and
            // WaitConnectionCancel check this flag.
            SetConnetingCancelButtonEnabled(false);

            _heartBeat.Stop();

            _connectStage = disconnectSource;

            // RAS protocols (anything outside OpenVpnProtocols) are hung up here; tcp and udp go
            // through the proxy.
            if (!OpenVpnProtocols.Contains(_vpnProtocol))
            {
                // Statuses Error, Timeout and FixingProblem skip the RAS hang-up.
                if (_vpnStatus == VpnStatus.Disconnected || _vpnStatus == VpnStatus.Connecting || _vpnStatus == VpnStatus.Connected)
                {
                    rasDialer.DialAsyncCancel();
                    _disconnectingPanel.SetControls(disconnectSource);
                    ShowView(View.Disconnecting);

                    // The hang-up runs on its own worker because it first waits on
                    // _cancelConnectionWaiter, which can block until the usage check in
                    // GetCanConnect returns, and the UI thread must not block on that.
                    _rasHangUpWorker = new System.ComponentModel.BackgroundWorker();
                    _rasHangUpWorker.DoWork += RasHangUpWorker_DoWork;
                    _rasHangUpWorker.RunWorkerAsync();
                }
            }
            else
            {
                // The proxy reports the outcome through its events; Disconnected and ProcessExited
                // re-enable the cancel button and release the connect wait.
                _ovpnProxy.Disconnect(true);
            }

            if (_usageManager != null)
            {
                _usageManager.DisconnectAsync();
            }

            if (_connectWorker != null)
            {
                // Sets CancellationPending, which ConnectWorker_DoWork checks between steps and
                // ShowViewAfterConnectionCancel uses to tell a user cancel from a failure.
                _connectWorker.CancelAsync();
            }
        }
        /// <summary>
        /// Asks the usage manager whether this device may connect now. Test modes other than None
        /// and RelibleConnect return the preset _usageMgrResult instead.
        /// </summary>
        private EUsageManagerResult GetCanConnect()
        {
            // Reset and Set bracket the check on the auto-reset _cancelConnectionWaiter, so a RAS
            // hang-up worker started meanwhile waits until the check returns. After Set, one
            // waiting or later hang-up passes, and the event resets itself.
            _cancelConnectionWaiter.Reset();
            EUsageManagerResult result = _unitsTestMode == EUnitsTestMode.None || _unitsTestMode == EUnitsTestMode.RelibleConnect
                ? _usageManager.OKtoConnect()
                : _usageMgrResult;
            _cancelConnectionWaiter.Set();

            return result;
        }
        /// <summary>
        /// Primary connect loop run by the connect worker. For each protocol in turn it tries up to
        /// _curAutoMaxAttempts servers, and it moves to the next protocol only when the stage ends
        /// as DisconnectFromError or PrimaryConnectFail. Example in auto mode: three failed udp
        /// attempts give PrimaryConnectFail, so tcp gets three attempts, then pptp_l2tp_ipsec as
        /// L2TP, sstp, and pptp_ipsec as PPTP get one each. A connection on the second udp attempt
        /// stays inside ConnectToServer until it drops; the stage is then DisconnectBeforeReconnect
        /// and the loop breaks.
        /// </summary>
        private void PrimaryConnect()
        {
            // A cancel arrived before the loop started: wait for its teardown and skip connecting.
            if (_disconnectionInProgress)
            {
                WaitConnectionCancel();
                return;
            }

            // Test modes prepare a TAP fault for this run before the first attempt.
            switch (_unitsTestMode)
            {
                case EUnitsTestMode.TapDriverInUse:
                    System.Windows.Forms.MessageBox.Show(@"Please turn off ""TAP-Win32 Adapter V9"".", @"""All TAP devices in use"" test",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    break;
                case EUnitsTestMode.NoTapDriver:
                    InvalidTapDriverSolver.RemoveTapDriver(false);
                    break;
                case EUnitsTestMode.InvalidTapDriver:
                    _ovpnProxy.SetTestMode(EUnitsTestMode.InvalidTapDriver);
                    break;
            }


            // Auto mode walks _autoProtocols with the matching entry of _autoMaxAttempts;
            // otherwise the single selected protocol gets MaxPrimaryConnectAttempt tries.
            ServerProtocol[] protocols = _useAutoProtocol ? _autoProtocols : new[] { _vpnProtocol };
            for (int j = 0; j < protocols.GetLength(0); j++)
            {
                _connectStage = EConnectStage.AttemptPrimaryConnect;
                // Auto mode's pptp_ipsec step dials the pptp_l2tp_ipsec servers with PPTP, and its
                // pptp_l2tp_ipsec step with L2TP.
                _usePptpProtocol = _useAutoProtocol ? protocols[j] == ServerProtocol.pptp_ipsec : _usePptpProtocol;
                // pptp_ipsec is tried as pptp_l2tp_ipsec because ConnectToVpnServer and
                // InitPhonebookEntry only recognise the combined protocol; the PPTP or L2TP choice
                // is carried by _usePptpProtocol.
                _vpnProtocol = protocols[j] == ServerProtocol.pptp_ipsec ? ServerProtocol.pptp_l2tp_ipsec : protocols[j];
                _curAutoMaxAttempts = _useAutoProtocol ? _autoMaxAttempts[j] : MaxPrimaryConnectAttempt;
                // Attempts are counted per protocol, starting from zero each time.
                _primaryConnectAttempt = 0;

                ServerRandomizer randomizer = new ServerRandomizer(_currentCluster, _vpnProtocol);

                do
                {
                    // No server is left in this cluster or its fallback; GetServer has already set
                    // PrimaryConnectFail.
                    if (!GetServer(ref randomizer))
                    {
                        break;
                    }

                    if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolTcp
                        || _unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec
                        || _unitsTestMode == EUnitsTestMode.AutomaticProtocolSstp)
                    {
                        AppUtils.LogManager.TraceMessage("Connection attempt #{0}, connecting to {1} by {2}\r\n",
                            _primaryConnectAttempt + 1, _currentCluster.name, _vpnProtocol);
                    }
                    else
                    {
                        AppUtils.LogManager.TraceMessage("Connection attempt #{0}, connecting to {1} thread: {2}\r\n",
                            _primaryConnectAttempt + 1, _currentCluster.name,
                            System.Threading.Thread.CurrentThread.GetHashCode());
                    }

                    // Blocks until a handler sets _connectionSemaphore: on a failure, a timeout, a
                    // cancel, or the end of a successful session.
                    ConnectToServer(_currentServer);

                    // These stages mean a TAP problem was fixed or the test routes failed, so the
                    // attempt is retried without counting toward the limit.
                    if (_connectStage == EConnectStage.DisconnectFromTestRoutesFails
                        || _connectStage == EConnectStage.TapDriverInUseSolved
                        || _connectStage == EConnectStage.NoTapDriverSolved
                        || _connectStage == EConnectStage.InvalidTapDriverVersionSolved)
                    {
                        _connectStage = EConnectStage.AttemptPrimaryConnect;
                    }
                    else
                    {
                        _primaryConnectAttempt++;
                    }

                    // Example: with a limit of 3, the third failure makes the count 3 and ends
                    // this protocol with PrimaryConnectFail.
                    if (_connectStage == EConnectStage.AttemptPrimaryConnect && _primaryConnectAttempt >= _curAutoMaxAttempts)
                    {
                        _connectStage = EConnectStage.PrimaryConnectFail;
                    }
                }
                while (_connectStage == EConnectStage.AttemptPrimaryConnect);

                // Success, user cancel, subscription stops and similar stages end the protocol
                // walk; only an error or exhausted attempts go on to the next protocol.
                if (_connectStage != EConnectStage.DisconnectFromError && _connectStage != EConnectStage.PrimaryConnectFail)
                {
                    break;
                }
            }

            WaitConnectionCancel();
        }

        /// <summary>
        /// Puts the next server in _currentServer and returns true, or sets PrimaryConnectFail and
        /// returns false. When the randomizer has no server left, it falls back to the cluster with
        /// the same icon_id that has a server of the current protocol and the highest sort_order.
        /// That cluster becomes current, and the caller's randomizer is replaced through ref so
        /// later attempts draw from it.
        /// </summary>
        private bool GetServer(ref ServerRandomizer randomizer)
        {
            _currentServer = randomizer.getRandomServer();
            if (_currentServer == null)
            {
                // SelectMany yields one row per server, so a cluster qualifies if any of its
                // servers uses _vpnProtocol.
                var selectedCluster = _configManager.Clusters
                .Where(c => c.icon_id == _currentCluster.icon_id)
                .SelectMany(c => c.server, (c, s) => new { c, s })
                .Where(c => c.s.protocol == _vpnProtocol)
                .OrderByDescending(c => c.c.sort_order)
                .Select(c => c.c)
                .FirstOrDefault();

                if (selectedCluster == null)
                {
                    _connectStage = EConnectStage.PrimaryConnectFail;
                    return false;
                }
                InitClusterLabel(selectedCluster);
                randomizer = new ServerRandomizer(_currentCluster, _vpnProtocol);
                _currentServer = randomizer.getRandomServer();
                if (_currentServer == null)
                {
                    _connectStage = EConnectStage.PrimaryConnectFail;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Makes cluster the current one, moves it to the front of the recents, saves that list to
        /// settings and updates the connecting and disconnecting captions.
        /// </summary>
        private void InitClusterLabel(ServerCluster cluster)
        {
            _currentCluster = cluster;
            AddRecentCluster(cluster);
            SaveRecents();
            _connectingPanel.ServerLocation = @"to " + cluster.name;
            _connectingPanel.CountryImage = cluster.Icon;
            _disconnectingPanel.ServerLocation = @"from " + cluster.name;
            _disconnectingPanel.CountryImage = cluster.Icon;
        }

        /// <summary>
        /// Reconnect loop that follows a dropped session. While the stage stays
        /// DisconnectBeforeReconnect it redials _currentServer, up to
        /// MaxReconnectAfterDisconnectAttempt times. A successful redial sets the counter to -1 in
        /// the Connected handler, so the increment after that session makes it 0 and the next drop
        /// gets all ten attempts again. A user disconnect changes the stage and ends the loop.
        /// </summary>
        private void ReconnectAfterDisconnect()
        {
            _curReconnectAfterDisconnectAttempt = 0;
            NotifyIconBalloon niBalloon = new NotifyIconBalloon();
            while (_connectStage == EConnectStage.DisconnectBeforeReconnect && _currentServer != null)
            {
                // _connectionSemaphore is manual-reset and was left set by the handler that ended
                // the previous attempt, so this wait returns at once unless something reset it.
                _connectionSemaphore.WaitOne();

                niBalloon.ShowBalloon(systrayIcon, 1, _isResumed ? "Resumed from sleep" : "BrabeZa disconnected.", "Reconnecting now... (attempt " + (_curReconnectAfterDisconnectAttempt + 1) + " of " + MaxReconnectAfterDisconnectAttempt + ")", 3000);

                // After a resume from sleep the count restarts, so the resume gets the full number
                // of retries.
                if (_isResumed)
                {
                    _curReconnectAfterDisconnectAttempt = 0;
                    _isResumed = false;
                }

                System.Windows.Forms.Application.DoEvents();

                ShowView(View.Connecting);
                _connectingPanel.ProgressValue = 0;
                // AutoReconnect test mode sleeps 30 s instead of dialing for the first three
                // attempts, so those attempts pass without a connection.
                if (_unitsTestMode == EUnitsTestMode.AutoReconnect && _curReconnectAfterDisconnectAttempt < 3)
                {
                    System.Threading.Thread.Sleep(30000);
                }
                else
                {
                    ConnectToServer(_currentServer);
                }

                _connectionSemaphore.WaitOne();

                _curReconnectAfterDisconnectAttempt++;
                if (_curReconnectAfterDisconnectAttempt >= MaxReconnectAfterDisconnectAttempt)
                {
                    break;
                }
            }

            // The loop ran out of attempts with the stage unchanged, so the reconnect is marked
            // failed and ShowViewAfterConnectionCancel returns to the server list.
            if (_connectStage == EConnectStage.DisconnectBeforeReconnect && _currentServer != null)
            {
                _connectStage = EConnectStage.ReconnectAttemptFail;
            }

            if (_connectStage == EConnectStage.ReconnectAttemptFail || _connectStage == EConnectStage.None)
            {
                niBalloon.ShowBalloon(systrayIcon, 1, "BrabeZa disconnected.", "Click here to reconnect", 3000);
            }

            WaitConnectionCancel();
        }
        /// <summary>
        /// Starts one connection attempt and blocks the calling worker until a handler sets
        /// _connectionSemaphore. A one-shot timer (period -1 disables repeats) fires after 90 s for
        /// tcp servers and 30 s for every other protocol, and its callback aborts the attempt. The
        /// Connected handler disposes the timer, so an established session is not cut.
        /// </summary>
        private void ConnectToServer(Server server)
        {
            long timeout = server.protocol == ServerProtocol.tcp ? _tcpConnectionTimeout : _udpConnectionTimeout;
            _connectionTimeoutTimer = new System.Threading.Timer(ConnectionResetTimerCallback, null, timeout, -1);

            // Reset before the connection starts, so a signal left from the previous attempt
            // cannot release the wait early.
            _connectionSemaphore.Reset();
            // tcp and udp go to the proxy; other protocols are dialed through RAS.
            if (OpenVpnProtocols.Contains(_vpnProtocol))
            {
                _ovpnProxy.Connect(server, _vpnProtocol);
            }
            else
            {
                ConnectToVpnServer(_currentCluster, server);
            }

            if (_unitsTestMode != EUnitsTestMode.AutomaticProtocolUdp
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolTcp
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolL2tpIpsec
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolSstp)
            {
                AppUtils.LogManager.TraceMessage("Waiting for signal");
            }
            _connectionSemaphore.WaitOne();
        }
        private void WaitConnectionCancel()
        {
            //Connection thread must wait until disconnection process is finished. It helps us to avoid parallel execution of two Disconnect() methods.
            while (_disconnectionInProgress)
            {
                // Polls every 100 ms; the flag is cleared by SetConnetingCancelButtonEnabled(true)
                // from the hang-up worker or a proxy event.
                System.Threading.Thread.Sleep(100);
            }

            if (_unitsTestMode != EUnitsTestMode.AutomaticProtocolUdp
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolTcp
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolL2tpIpsec
                && _unitsTestMode != EUnitsTestMode.AutomaticProtocolSstp)
            {
                AppUtils.LogManager.TraceMessage("Exiting connection thread {0}", System.Threading.Thread.CurrentThread.GetHashCode());
            }
        }
        /// <summary>
        /// Picks the view after the connect worker finishes; nothing changes once the app is
        /// exiting. Precedence runs: subscription expired, fraud flag, failed reconnect,
        /// automatic-protocol test modes. A plain end then shows ConnectionError, unless Disconnect
        /// cancelled the worker and the status is not Error.
        /// </summary>
        private void ShowViewAfterConnectionCancel()
        {
            if (_exitPending)
            {
                return;
            }
            // With auto-connect on, the window is brought back so the result is visible.
            if (_autoConnect)
            {
                ShowAppAndHideTrayIcon();
            }
            if (_subscriptionExpired)
            {
                ShowView(View.SubscriptionExpired);
                AppUtils.LogManager.TraceMessage("Subscription expiration is detected, while application is connected to VPN server");
            }
            else if (_fraudsterDetected)
            {
                ShowView(View.Fraudster);
                AppUtils.LogManager.TraceMessage("Fraudster activation code is detected, while application is connected to VPN server");
            }
            else if (_connectStage == EConnectStage.ReconnectAttemptFail)
            {
                ShowNotConnectedOrSpeedTestPanel();
            }
            else if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolUdp
                || _unitsTestMode == EUnitsTestMode.AutomaticProtocolTcp
                || _unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec
                || _unitsTestMode == EUnitsTestMode.AutomaticProtocolSstp)
            {
                ShowNotConnectedOrSpeedTestPanel();
            }
            else
            {
                if (!_connectWorker.CancellationPending || _vpnStatus == VpnStatus.Error)
                {
                    AppUtils.LogManager.TraceMessage("Can't connect to {0}", _currentCluster.name);
                    ShowView(View.ConnectionError);
                }
                else
                {
                    ShowNotConnectedOrSpeedTestPanel();
                }

            }
        }

        /// <summary>
        /// Shows the activation dialog modally and returns the dialog's stage, together with
        /// whether the activation manager reports activation once the dialog has closed.
        /// </summary>
        private ActivationResult StartActivation(EActivationSource activationSource)
        {
            ActivationResult activationResult = new ActivationResult();
            using (VerificationForm verificationForm = new VerificationForm(_activationManager, activationSource))
            {
                verificationForm.ShowDialog(this);
                activationResult.Stage = verificationForm.Stage;
            }

            activationResult.IsActivated = _activationManager.IsActivated();
            return activationResult;
        }

        /// <summary>
        /// Sets up state that needs a valid activation: it shows the tray icon, creates the usage
        /// manager with the activation code, reads the saved protocol and starts the config
        /// manager. forceDownloadRemoteConfig is passed as true after a new code is entered.
        /// </summary>
        private void LoadActivatedApp(bool forceDownloadRemoteConfig)
        {
            _autoConnect = Settings.Default.AutoConnect;
            systrayIcon.Visible = true;
            if (_unitsTestMode == EUnitsTestMode.None)
            {
                _facebookBrowser.AddLikeToBrabeZaPage();
            }

            _usageManager = new UsageManager(CryptoUtils.GetActivationCode(), DeviceId, AppVersion, GetOsInfo(), UsageManager.EUnitsTestMode.None);

            // Unknown or missing names fall back to udp. Example: "pptp" maps to pptp_ipsec, which
            // is stored below as pptp_l2tp_ipsec with _usePptpProtocol true.
            ServerProtocol protocol = ProtocolsMap.ContainsKey(Settings.Default.Protocol)
                    ? ProtocolsMap[Settings.Default.Protocol]
                    : ServerProtocol.udp;

            _useAutoProtocol = protocol == ServerProtocol.auto;
            if (_useAutoProtocol)
            {
                // In auto mode _vpnProtocol holds udp, the first protocol tried and the one used
                // to filter clusters.
                _vpnProtocol = ServerProtocol.udp;
            }
            else
            {
                if (protocol == ServerProtocol.l2tp_ipsec || protocol == ServerProtocol.pptp_ipsec)
                {
                    _vpnProtocol = ServerProtocol.pptp_l2tp_ipsec;
                    _usePptpProtocol = protocol == ServerProtocol.pptp_ipsec;
                }
                else
                {
                    _vpnProtocol = protocol;
                }
            }

            if (forceDownloadRemoteConfig)
            {
                _configManager.ForceLoadRemoteConfig = true;
            }
            // Started last, after the protocol fields are set, because the cluster lists built
            // from its data are filtered on them.
            _configManager.Start();
        }
    }
}
