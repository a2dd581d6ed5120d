/*
 * Wires the panels and holds the handlers that drive connections. OvpnProxy_ProxyEvent is the
 * central state machine: proxy events arrive there directly, and the RAS dialer and watcher
 * handlers translate their results into the same event types, so both stacks share one path. Those
 * handlers update _vpnStatus and _connectStage and set _connectionSemaphore to release the worker
 * blocked in ConnectToServer. ConnectWorker_DoWork sequences the usage check, primary connect and
 * reconnect, and RasHangUpWorker_DoWork performs RAS teardown. Other handlers cover startup,
 * closing, power resume, config reloads, activation, options and smart DNS.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using DotRas;
using BrabeZa.Properties;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace BrabeZa
{
    public partial class MainForm
    {
        /// <summary>
        /// Registers every panel with the card layout so ShowView can switch to it, then attaches
        /// the panel buttons' handlers. It must run before the first ShowView in MainForm_Load.
        /// </summary>
        private void LoadViews()
        {
            cardLayoutPanel.AddView(View.NotConnected, _notConnectedPanel);
            cardLayoutPanel.AddView(View.Connecting, _connectingPanel);
            cardLayoutPanel.AddView(View.Connected, _connectedPanel);
            cardLayoutPanel.AddView(View.ConnectionError, _connectionErrorPanel);
            cardLayoutPanel.AddView(View.Options, _optionsPanel);
            cardLayoutPanel.AddView(View.SimultaneousError, _simultaneousErrorPanel);
            cardLayoutPanel.AddView(View.SpeedTest, _speedTestPanel);
            cardLayoutPanel.AddView(View.Disconnecting, _disconnectingPanel);
            cardLayoutPanel.AddView(View.SubscriptionExpired, _subscriptionExpiredPanel);
            cardLayoutPanel.AddView(View.Fraudster, _fraudsterDetectedPanel);
            cardLayoutPanel.AddView(View.SmartDnsInfo, _smartDnsInfoPanel);
            cardLayoutPanel.AddView(View.SmartDnsEnabled, _smartDnsEnabledPanel);
            cardLayoutPanel.AddView(View.SmartDnsFailed, _smartDnsFailedPanel);

            _notConnectedPanel.AutoConnectButton.Click += AutoConnectButton_Click;
            _notConnectedPanel.ReferFriendsButton.Click += ReferFriendsButton_Click;
            _notConnectedPanel.NewVersionLabel.Click += (s, e) => AppUtils.OpenUrl(_configManager.NewVersionLocation);
            _notConnectedPanel.SpeedTestButton.Click += SpeedTestsButton_Click;

            _connectingPanel.ReferFriendButton.Click += ReferFriendsButton_Click;
            // Cancelling while connecting and disconnecting while connected both go through
            // Disconnect; the stage passed tells the connect loops why.
            _connectingPanel.CancelButton.Click += (s, e) => Disconnect(EConnectStage.DisconnectFromConnectingCancel);

            _connectedPanel.DisconnectButton.Click += (s, e) => Disconnect(EConnectStage.DisconnectFromConnectedCancel);
            _connectedPanel.ReferFriendButton.Click += ReferFriendsButton_Click;
            _connectedPanel.SaveLogButton.Click += SaveLogButton_Click;
            _connectedPanel.ViewLogButton.Click += ViewLogButton_Click;

            _optionsPanel.BackButton.Click += OptionsBackButton_Click;
            _optionsPanel.ReferFriendButton.Click += ReferFriendsButton_Click;
            _optionsPanel.ShowLogButton.Click += ViewLogButton_Click;
            _optionsPanel.SaveLogButton.Click += SaveLogButton_Click;
            _optionsPanel.EnterCodeButton.Click += OptionsEnterCodeButton_Click;

            _speedTestPanel.SpeedTestCompleted += (s, e) => InitBestLocationButton();
            _speedTestPanel.StartCancelButton.Click += (s, e) => _speedTestPanel.StartCancelTesting();
            _speedTestPanel.HomeButton.Click += (s, e) => ShowView(View.NotConnected);

            _connectionErrorPanel.SaveLogButton.Click += SaveLogButton_Click;
            _connectionErrorPanel.ViewLogButton.Click += ViewLogButton_Click;
            // Back returns to the speed test or the server list, depending on where the connection
            // was started.
            _connectionErrorPanel.BackButton.Click += (sender, ex) => ShowNotConnectedOrSpeedTestPanel();

            _simultaneousErrorPanel.BackButton.Click += (sender, ex) => ShowNotConnectedOrSpeedTestPanel();
            _simultaneousErrorPanel.BuyNowButton.Click += BuyNowButton_Click;

            _subscriptionExpiredPanel.BuyNewButton.Click += BuyNewSubscriptionButton_Click;
            _subscriptionExpiredPanel.EnterCodeButton.Click += SubscriptionExpiredEnterCodeButton_Click;

            _smartDnsInfoPanel.BackToHomeButton.Click += (s, e) => ShowView(View.NotConnected);
            _smartDnsInfoPanel.EnableButton.Click += SmartDnsEnableButton_Click;

            _smartDnsEnabledPanel.DisableButton.Click += SmartDnsDisableButton_Click;
            _smartDnsEnabledPanel.ReferYourFriendsButton.Click += ReferFriendsButton_Click;

            _smartDnsFailedPanel.BackButton.Click += (s, e) => ShowView(View.SmartDnsInfo);
        }

        /// <summary>
        /// Startup order: views, then the first view (the optimizer screen if smart DNS is still
        /// active), then proxy events, activation and loading. If the app is not activated and the
        /// network is up, a failed activation exits the app. Offline, the error view is shown and
        /// loading continues.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            LoadViews();
            ShowView(_smartDnsManager.IsSmartDnsUsed ? View.SmartDnsEnabled : View.NotConnected);

            // Proxy progress drives the connecting progress bar.
            _ovpnProxy.ProxyProgress += (s, ea) => _connectingPanel.ProgressValue = ea.Percent;
            _ovpnProxy.ProxyEvent += OvpnProxy_ProxyEvent;

            if (!_activationManager.IsActivated())
            {
                if (AppUtils.IsNetworkOnline)
                {
                    ActivationResult result = StartActivation(EActivationSource.AfterAppStart);
                    if (!result.IsActivated)
                    {
                        Application.Exit();
                        return;
                    }
                }
                else
                {
                    ShowNetworkNotAvailableErrorView();
                }
            }

            LoadActivatedApp(false);
        }

        /// <summary>
        /// Asks what to do only for a visible window that the user is closing; a hidden window or
        /// another close reason closes straight away. The dialog text depends on whether a VPN or
        /// the optimizer is active. Close disconnects first and Minimize hides the window; any
        /// result other than Close cancels the close.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            EAppQuitOption option = EAppQuitOption.Close;
            if (Visible)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    QuitOptionsForm form = new QuitOptionsForm();
                    if (_vpnStatus == VpnStatus.Connected)
                    {
                        form.MessageLabelText =
                            "The application is currently connected to a VPN server.\r\nDo you want to quit or minimize to systray?";
                        form.QuitButtonText = "Disconnect & Quit";
                    }
                    else if (_smartDnsManager.IsSmartDnsUsed)
                    {
                        form.MessageLabelText = "The Video Streaming Optimizer is currently enabled.\r\nDo you want to quit or minimize to systray?";
                        form.QuitButtonText = "Disable & Quit";
                    }
                    else
                    {
                        form.MessageLabelText = "Do you want to quit or minimize to systray?";
                        form.QuitButtonText = "Quit";
                    }
                    form.ShowDialog(this);
                    option = form.Result;
                }
            }

            switch (option)
            {
                case EAppQuitOption.Close:
                    DisconnectOnExit();
                    break;
                case EAppQuitOption.Minimize:
                    HideAppAndShowTrayIcon();
                    break;
            }
            e.Cancel = option != EAppQuitOption.Close;
        }

        /// <summary>
        /// Cleanup after the window closes. It undoes DNS leak protection and smart DNS, stops
        /// speed tests, config polling and activation, and saves settings. It also detaches the
        /// PowerModeChanged handler, because a static event would otherwise keep a reference to
        /// this form. The log manager is disposed last so the earlier steps can still log.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_dnsLeakManager.IsDnsLeaksPrevented)
            {
                _dnsLeakManager.ReleaseDnsLeaks();
            }

            if (_smartDnsManager.IsSmartDnsUsed)
            {
                _smartDnsManager.ClearSmartDnsMode();
            }

            _smartDnsManager.Dispose();

            if (_speedTestPanel.IsTestStarts)
            {
                _speedTestPanel.CancelTesting();
            }

            if (_configManager != null)
            {
                _configManager.Stop();
            }

            if (_activationManager != null)
            {
                _activationManager.Dispose();
            }

            Settings.Default.Save();
            if (_unitsTestMode == EUnitsTestMode.None)
            {
                System.Diagnostics.Debug.Close();
            }
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;

            AppUtils.LogManager.TraceMessage("DalviNo finished successfully");
            AppUtils.LogManager.Dispose();
        }

        /// <summary>
        /// On resume from sleep, flags _isResumed and drops the proxy connection; the reconnect
        /// loop then shows "Resumed from sleep" and restarts its count.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object s, PowerModeChangedEventArgs e)
        {
            PowerModes mode = e.Mode;
            if (mode != PowerModes.Resume)
            {
                return;
            }
            _isResumed = true;
            _ovpnProxy.Disconnect(true);
        }

        /// <summary>
        /// Hides the server list behind the progress label while clusters download; Refresh paints
        /// the label at once.
        /// </summary>
        private void ConfigManager_ClusterDownloadingStartedEvent(object sender, EventArgs e)
        {
            if (_notConnectedPanel.InvokeRequired)
            {
                // On the panel, as in ShowView.
                _notConnectedPanel.Invoke(new MethodInvoker(() => ConfigManager_ClusterDownloadingStartedEvent(sender, e)));
                return;
            }
            _notConnectedPanel.ServerListTabPane.Visible = false;
            _notConnectedPanel.ProgressLabel.Visible = true;
            _notConnectedPanel.ProgressLabel.Refresh();
        }

        /// <summary>
        /// Runs after each config reload. An expired subscription or fraud flag stops a running
        /// speed test or disconnects a live connection, then shows the matching view; otherwise the
        /// lists are rebuilt. The heartbeat interval and connect URL are updated either way.
        /// </summary>
        private void ConfigManager_ClusterListChangedEvent(object sender, EventArgs e)
        {
            _fraudsterDetected = _configManager.PermissionDenied;
            _subscriptionExpired = (_configManager.Subscription != null
                && _configManager.Subscription.status == _configManager.SubscriptionExpiredStatus);

            if (_subscriptionExpired || _fraudsterDetected)
            {
                if (_currentView == View.SpeedTest)
                {
                    _speedTestPanel.CancelTesting();
                }
                else if (_vpnStatus == VpnStatus.Connected && !_disconnectionInProgress)
                {
                    // Skipped while a disconnect is already running, since Disconnect would only
                    // log and return.
                    Disconnect(_subscriptionExpired ? EConnectStage.DisconnectFromSubscriptionExpired : EConnectStage.DisconnectFromFraudsterDetected);
                }
                ShowView(_subscriptionExpired ? View.SubscriptionExpired : View.Fraudster);

                if (_fraudsterDetected)
                {
                    AppUtils.LogManager.TraceMessage("Fraudster activation code is detected, while remote config is reloaded");
                }
                if (_subscriptionExpired)
                {
                    AppUtils.LogManager.TraceMessage("Subscription expiration is detected, while remote config is reloaded");
                }
            }
            else
            {
                FinishClusterListLoad();
            }

            // HeartbeatPeriod is in seconds: 60 gives 60000 ms. It must be positive, because
            // System.Timers.Timer rejects an interval of zero or less.
            _heartBeat.Interval = _configManager.HeartbeatPeriod * 1000;
            AppUtils.SetConnectUrl(_configManager.ConnectionRequestServerUrl);
        }

        /// <summary>
        /// Central handler for connection events from the proxy and, translated, from the RAS
        /// dialer and watcher. Events that end an attempt set _connectionSemaphore. Outside a TAP
        /// repair, ProcessExited, ConnectionReset and unlisted events do so as well. Connected,
        /// Disconnected and the failure events leave the worker waiting.
        /// </summary>
        private void OvpnProxy_ProxyEvent(object sender, OvpnEventArgs ev)
        {
            switch (ev.Type)
            {
                case EOvpnEventType.Connected:
                    // A connection resets the TAP-in-use repair count, so the limit of three
                    // repairs applies between successful connections.
                    _tapProblemResolveCount = 0;
                    // A session that connects while the subscription is expired or fraud is
                    // flagged is torn down at once.
                    if (_subscriptionExpired)
                    {
                        {
                            _connectStage = EConnectStage.DisconnectFromSubscriptionExpired;
                            OvpnDisconnectOrFailed();
                        }
                    }
                    else if (_fraudsterDetected)
                    {
                        {
                            _connectStage = EConnectStage.DisconnectFromFraudsterDetected;
                            OvpnDisconnectOrFailed();
                        }
                    }
                    else
                    {
                        systrayIcon.Icon = Resource.connected;
                        SetMainFormIcon(ConnectedIcon);

                        _vpnStatus = VpnStatus.Connected;
                        _usageManager.VpnConnected = true;

                        // Stops the attempt timeout so it cannot cut the established session.
                        _connectionTimeoutTimer.Dispose();
                        // Set to -1 so that the increment in ReconnectAfterDisconnect after this
                        // session makes the count 0.
                        _curReconnectAfterDisconnectAttempt = -1;

                        if (Settings.Default.UseVpnDns)
                        {
                            _dnsLeakManager.PreventDnsLeaks();
                        }

                        ShowView(View.Connected);
                        _facebookBrowser.AddLikeToBrabeZaPage();
                        _heartBeat.Start();
                        // A primary connection ends the primary phase: the count is set to its
                        // limit and the stage becomes PrimaryConnectSuccess. The Disconnected
                        // event later turns that stage into DisconnectBeforeReconnect.
                        if (_connectStage == EConnectStage.AttemptPrimaryConnect)
                        {
                            _primaryConnectAttempt = _curAutoMaxAttempts;
                            _connectStage = EConnectStage.PrimaryConnectSuccess;
                        }
                        // A connection after the reconnect loop had given up puts the stage back
                        // to DisconnectBeforeReconnect.
                        if (_connectStage == EConnectStage.ReconnectAttemptFail)
                        {
                            _connectStage = EConnectStage.DisconnectBeforeReconnect;
                        }
                    }

                    if (Settings.Default.UseOnlyVpnConnection)
                    {
                        _routeTableManager.InitSpecialRoutesOnVpnConnect(OpenVpnProtocols.Contains(_vpnProtocol));
                    }
                    // In AutoReconnect test mode the disconnect timer cuts the session after three
                    // minutes.
                    if (_unitsTestMode == EUnitsTestMode.AutoReconnect)
                    {
                        _disconnectTimer.Start();
                    }
                    break;
                case EOvpnEventType.DnsListObtained:
                    // The DNS list arrives as comma-separated text; OvpnDisconnectOrFailed clears
                    // it.
                    _dnsUtils.VpnDnsAddresses = ev.Data.Split(',');
                    break;

                case EOvpnEventType.Disconnected:
                    // Clears _disconnectionInProgress, which ends a waiting WaitConnectionCancel.
                    SetConnetingCancelButtonEnabled(true);
                    AppUtils.LogManager.TraceMessage("Disconnected");
                    // Error makes PrimaryConnect try the next protocol, and the end of a primary
                    // session leads into the reconnect loop.
                    if (_vpnStatus == VpnStatus.Error)
                    {
                        _connectStage = EConnectStage.DisconnectFromError;
                    }
                    else if (_connectStage == EConnectStage.PrimaryConnectSuccess)
                    {
                        _connectStage = EConnectStage.DisconnectBeforeReconnect;
                    }
                    OvpnDisconnectOrFailed(false);
                    break;
                case EOvpnEventType.AuthFailed:
                case EOvpnEventType.ConnectFailed:
                    OvpnDisconnectOrFailed();
                    break;
                case EOvpnEventType.TestRoutesFails: 
                    // The stage passed makes PrimaryConnect retry without counting the attempt.
                    Disconnect(EConnectStage.DisconnectFromTestRoutesFails);
                    break;
                case EOvpnEventType.InvalidTapDriverVersion:
                    // A Solving stage makes ProcessExited, ConnectionReset and unlisted events
                    // ignore the proxy's exit, so only this handler releases the worker.
                    _connectStage = EConnectStage.InvalidTapDriverVersionSolving;
                    // The repair can outlast the attempt timeout, so the timer is stopped first.
                    _connectionTimeoutTimer.Dispose();
                    // In its test mode the tester chooses once whether the repair should be
                    // reported as failed; the choice sticks in _isTapTestMustFail.
                    if (_unitsTestMode == EUnitsTestMode.InvalidTapDriver && !_isTapTestMustFail)
                    {
                        DialogResult result = MessageBox.Show(@"Do you want to simulate successfull resolving of ""Invalid TAP device"" problem?", @"""Invalid TAP device"" test", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        _isTapTestMustFail = result == DialogResult.No;
                    }
                    InvalidTapDriverSolver invalidTapSolver = new InvalidTapDriverSolver();
                    bool invalidTapSolved = invalidTapSolver.SolveProblem();
                    if (_isTapTestMustFail)
                    {
                        if (invalidTapSolved)
                        {
                            AppUtils.LogManager.TraceMessage(
                                "Although the problem is solved successfully, for testing purposes we set result of problem solving as unsuccessful.");
                        }
                        invalidTapSolved = false;
                    }
                    // Solved: PrimaryConnect retries without counting the attempt. Not solved: the
                    // Error status and DisconnectFromTapDriverProblem end the primary loop.
                    if (invalidTapSolved)
                    {
                        _connectStage = EConnectStage.InvalidTapDriverVersionSolved;
                        AppUtils.LogManager.TraceMessage("Try to reconnect after problem solving");
                    }
                    else
                    {
                        _vpnStatus = VpnStatus.Error;
                        _connectStage = EConnectStage.DisconnectFromTapDriverProblem;
                    }
                    // Turns off the invalid-driver test fault set by PrimaryConnect, so the retry
                    // is not forced into it again.
                    _ovpnProxy.SetTestMode(EUnitsTestMode.None);
                    _connectionSemaphore.Set();
                    break;
                case EOvpnEventType.NoTapDriver:
                    _connectStage = EConnectStage.NoTapDriverSolving;
                    _connectionTimeoutTimer.Dispose();
                    if (_unitsTestMode == EUnitsTestMode.NoTapDriver && !_isTapTestMustFail)
                    {
                        DialogResult result = MessageBox.Show(@"Do you want to simulate successfull resolving of ""No TAP device"" problem?", @"""No TAP device"" test", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        _isTapTestMustFail = result == DialogResult.No;
                    }
                    NoTapDriverSolver noTapDriverSolver = new NoTapDriverSolver();
                    bool noTapSolved = noTapDriverSolver.SolveProblem();
                    if (_isTapTestMustFail)
                    {
                        if (noTapSolved)
                        {
                            AppUtils.LogManager.TraceMessage(
                                "Although the problem is solved successfully, for testing purposes we set result of problem solving as unsuccessful.");
                        }
                        noTapSolved = false;
                    }
                    if (noTapSolved)
                    {
                        _connectStage = EConnectStage.NoTapDriverSolved;
                        AppUtils.LogManager.TraceMessage("Try to reconnect after problem solving");
                    }
                    else
                    {
                        _vpnStatus = VpnStatus.Error;
                        _connectStage = EConnectStage.DisconnectFromTapDriverProblem;
                    }
                    _connectionSemaphore.Set();
                    break;
                case EOvpnEventType.TapDeviceInUse:
                    _connectStage = EConnectStage.TapDriverInUseSolving;
                    _connectionTimeoutTimer.Dispose();
                    if (_unitsTestMode == EUnitsTestMode.TapDriverInUse && !_isTapTestMustFail)
                    {
                        DialogResult result = MessageBox.Show("Please turn on \"TAP-Win32 Adapter V9\"\r\nDo you want to simulate successfull resolving of \"All TAP devices in use\" problem?", @"""All TAP devices in use"" test", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        _isTapTestMustFail = result == DialogResult.No;
                    }
                    AllTapDevicesInUseSolver busyTapSolver = new AllTapDevicesInUseSolver();
                    bool busyTapSolved = busyTapSolver.SolveProblem();
                    if (_isTapTestMustFail)
                    {
                        if (busyTapSolved)
                        {
                            AppUtils.LogManager.TraceMessage(
                                "Although the problem is solved successfully, for testing purposes we set result of problem solving as unsuccessful.");
                        }
                        busyTapSolved = false;
                    }
                    // At most three in-use repairs between connections: with the count at 3, a
                    // fourth in-use event is treated as unsolved even if the repair worked.
                    if (busyTapSolved && _tapProblemResolveCount < 3)
                    {
                        _tapProblemResolveCount++;
                        _connectStage = EConnectStage.TapDriverInUseSolved;
                        AppUtils.LogManager.TraceMessage("Try to reconnect after problem solving");
                    }
                    else
                    {
                        _vpnStatus = VpnStatus.Error;
                        _connectStage = EConnectStage.DisconnectFromTapDriverProblem;
                    }
                    _connectionSemaphore.Set();
                    break;
                case EOvpnEventType.ProcessExited:
                    // Outside a TAP repair, the proxy's exit ends the attempt: the timer stops,
                    // both progress flags clear, and the worker is released.
                    if (_connectStage != EConnectStage.TapDriverInUseSolving && _connectStage != EConnectStage.NoTapDriverSolving && _connectStage != EConnectStage.InvalidTapDriverVersionSolving) {
                        _connectionTimeoutTimer.Dispose();
                        AppUtils.LogManager.LogCommonAndTraceMessage(_connectStage == EConnectStage.DisconnectFromConnectingCancel ? @"Cancel connecting after ""Primary connect"" starts" : @"Signal semaphore");
                        SetConnetingCancelButtonEnabled(true, true);
                        _connectionSemaphore.Set();
                    }
                    break;
                case EOvpnEventType.DisconnectedByUnitsTest:
                    // A test-triggered disconnect clears the status and usage flag and releases
                    // the worker.
                    _vpnStatus = VpnStatus.Disconnected;
                    _usageManager.VpnConnected = false;
                    _connectionSemaphore.Set();

                    if (_unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec
                        && _vpnProtocol == ServerProtocol.tcp)
                    {
                        AppUtils.LogManager.LogCommonAndTraceMessage(
                            string.Format(@"Connection attempt #{0} failed", _primaryConnectAttempt + 1));
                    }
                    break;
                case EOvpnEventType.ConnectionReset:
                    if (_connectStage != EConnectStage.TapDriverInUseSolving && _connectStage != EConnectStage.NoTapDriverSolving && _connectStage != EConnectStage.InvalidTapDriverVersionSolving)
                    {
                        _vpnStatus = VpnStatus.Disconnected;
                        _usageManager.VpnConnected = false;
                        _connectionSemaphore.Set();
                    }
                    break;
                case EOvpnEventType.GetUsername:
                case EOvpnEventType.GetPassword:
                case EOvpnEventType.AddressAssigned:
                case EOvpnEventType.EstablishingTcpConnection:
                case EOvpnEventType.TcpConnectionEstablished:
                    break; // do nothing
                // Any other event type ends the attempt as a disconnect, except during a TAP
                // repair.
                default:
                    if (_connectStage != EConnectStage.TapDriverInUseSolving && _connectStage != EConnectStage.NoTapDriverSolving && _connectStage != EConnectStage.InvalidTapDriverVersionSolving)
                    {
                        _vpnStatus = VpnStatus.Disconnected;
                        _usageManager.VpnConnected = false;
                        _connectionSemaphore.Set();
                    }
                    break;
            }
        }

        /// <summary>
        /// Body of the connect worker started by StartConnecting. CancellationPending is checked
        /// before the usage check, before PrimaryConnect and before the reconnect loop, and each
        /// cancel point is logged. A Forbidden usage result shows the simultaneous-use error
        /// without connecting, and an exception ends on the connection error view. Every path ends
        /// by re-enabling the cancel button and clearing _connectionInProgress, so StartConnecting
        /// accepts the next connection.
        /// </summary>
        private void ConnectWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!_connectWorker.CancellationPending)
            {
                EUsageManagerResult connResult = GetCanConnect();
                try
                {
                    if (connResult == EUsageManagerResult.Forbidden)
                    {
                        ShowView(View.SimultaneousError);
                    }
                    else
                    {
                        if (!_connectWorker.CancellationPending)
                        {
                            PrimaryConnect();
                            if (!_connectWorker.CancellationPending)
                            {
                                ReconnectAfterDisconnect();
                            }
                        }
                        else
                        {
                            AppUtils.LogManager.LogCommonAndTraceMessage(@"Cancel connecting after ""Can connect"" check and before ""Primary connect"" starts");
                        }
                        ShowViewAfterConnectionCancel();
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.LogManager.TraceMessage(@"Can't connect to {0}. {1}", _currentCluster != null ? _currentCluster.name : string.Empty, ex.Message);
                    ShowView(View.ConnectionError);
                }
            }
            else
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Cancel connecting before ""Can connect"" check");
                ShowViewAfterConnectionCancel();
            }
            SetConnetingCancelButtonEnabled(true, true);
        }

        /// <summary>
        /// RAS teardown started by Disconnect. It waits on _cancelConnectionWaiter so a running
        /// usage check finishes first, aborts the dial and hangs up any connection. It clears
        /// _disconnectionInProgress before releasing the connect worker, so the flag is already
        /// clear when the worker reaches WaitConnectionCancel.
        /// </summary>
        private void RasHangUpWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            _cancelConnectionWaiter.WaitOne();
            rasDialer.DialAsyncCancel();
            if (_rasConnection != null)
            {
                _rasConnection.HangUp(0);
                _rasConnection = null;
            }
            SetConnetingCancelButtonEnabled(true);
            _connectionSemaphore.Set();
        }

        /// <summary>
        /// Raised on the UI thread because the constructor sets SynchronizingObject; it sends a
        /// usage heartbeat while connected.
        /// </summary>
        private void HeartBeat_Elapsed(object sender, ElapsedEventArgs e)
        {
            _usageManager.Heartbeat();
            AppUtils.LogManager.TraceMessage(string.Format(@"Heartbeat: {0}", DateTime.Now));
        }

        /// <summary>
        /// Connects to the speed test's best location when there is one, otherwise BestLocation;
        /// with no cluster nothing happens.
        /// </summary>
        private void AutoConnectButton_Click(object sender, EventArgs e)
        {
            ServerCluster cluster = _speedTestPanel.BestLocation ?? BestLocation;
            if (cluster != null)
            {
                StartConnecting(cluster);
            }
        }
        private void SpeedTestsButton_Click(object sender, EventArgs e)
        {
            ShowView(View.SpeedTest);
        }

        private static void ViewLogButton_Click(object sender, EventArgs e)
        {
            AppUtils.ShowLogInNotepad(AppUtils.LogManager.LogCommonText);
        }

        private static void SaveLogButton_Click(object sender, EventArgs e)
        {
            AppUtils.LogManager.SaveCommonLog();
        }

        /// <summary>
        /// Leaving options saves them, which may rebuild the server buttons for a new protocol.
        /// </summary>
        private void OptionsBackButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            ShowView(View.NotConnected);
        }

        private static void ReferFriendsButton_Click(object sender, EventArgs e)
        {
            AppUtils.OpenUrl(AppUtils.ReferAFriendUrl);
        }

        /// <summary>
        /// Loads the options panel from settings and the protocol fields, mapping the combined
        /// protocol back to PPTP or L2TP by the flag. A click while options are already shown does
        /// nothing.
        /// </summary>
        private void OptionsButton_Click(object sender, EventArgs e)
        {
            if (_currentView == View.Options)
                return;

            _optionsPanel.AutoConnect = Settings.Default.AutoConnect;
            _optionsPanel.UseVpnDns = Settings.Default.UseVpnDns;
            _optionsPanel.UseOnlyVpnConnection = Settings.Default.UseOnlyVpnConnection;

            if (_useAutoProtocol)
            {
                _optionsPanel.SelectedProtocol = ServerProtocol.auto;
            }
            else if (_vpnProtocol == ServerProtocol.pptp_l2tp_ipsec)
            {
                _optionsPanel.SelectedProtocol = _usePptpProtocol ? ServerProtocol.pptp_ipsec : ServerProtocol.l2tp_ipsec;
            }
            else
            {
                _optionsPanel.SelectedProtocol = _vpnProtocol;
            }

            _optionsPanel.AutoDetectProxy = Settings.Default.DetectProxy;

            ShowOptionsPanel();
        }

        private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowAppForm();
        }

        /// <summary>
        /// Only the left button opens the window; the right button shows the context menu attached
        /// in InitializeComponent.
        /// </summary>
        private void SystrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // ReSharper disable ConvertIfStatementToSwitchStatement
            if (e.Button == MouseButtons.Left)
            {
                ShowAppForm();
            }
            // ReSharper restore ConvertIfStatementToSwitchStatement
        }

        private void SystrayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // ReSharper disable ConvertIfStatementToSwitchStatement
            if (e.Button == MouseButtons.Left)
            {
                ShowAppForm();
            }
            // ReSharper restore ConvertIfStatementToSwitchStatement
        }

        private void UserMsgButton_Click(object sender, EventArgs e)
        {
            AppUtils.OpenUrl(_perUserMsgUrl);
        }

        /// <summary>
        /// A missing purchase URL is logged instead of opened.
        /// </summary>
        private void BuyNowButton_Click(object sender, EventArgs e)
        {
            string url = _configManager.BuyNewSubscriptionUrl;
            if (url != null)
            {
                AppUtils.OpenUrl(url);
            }
            else
            {
                AppUtils.LogManager.TraceMessage(@"Error while ""Buy Now"" button is clicked: can't open website because website url is null");
            }
        }

        private void BuyNewSubscriptionButton_Click(object sender, EventArgs e)
        {
            string url = _configManager.BuyNewSubscriptionUrl;
            if (url != null)
            {
                AppUtils.OpenUrl(url);
            }
            else
            {
                AppUtils.LogManager.TraceMessage(
                    @"Error while ""Buy a New Subscription Now"" button is clicked: can't open website because website url is null");
            }
        }

        /// <summary>
        /// Entering a code from the expired screen: if the app is not activated it exits, a Failed
        /// stage returns to the expired screen, and any other stage reloads with a forced config
        /// download.
        /// </summary>
        private void SubscriptionExpiredEnterCodeButton_Click(object sender, EventArgs e)
        {
            ActivationResult result = StartActivation(EActivationSource.FromSubscriptionExpired);
            if (!result.IsActivated)
            {
                Application.Exit();
                return;
            }

            if (result.Stage == EActivationStage.Failed)
            {
                ShowView(View.SubscriptionExpired);
            }
            else
            {
                ShowView(View.NotConnected);
                LoadActivatedApp(true);
            }
        }

        /// <summary>
        /// Options are saved first so the dialog does not lose them. Only a Success stage reloads
        /// with a forced config download; other stages return to options.
        /// </summary>
        private void OptionsEnterCodeButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            ActivationResult result = StartActivation(EActivationSource.FromOptions);
            if (!result.IsActivated)
            {
                Application.Exit();
                return;
            }

            if (result.Stage == EActivationStage.Success)
            {
                ShowView(View.NotConnected);
                LoadActivatedApp(true);
            }
            else
            {
                ShowOptionsPanel();
            }
        }

        /// <summary>
        /// Maps a finished RAS dial onto proxy events: success becomes Connected, a cancel becomes
        /// Disconnected, and a timeout or error becomes AuthFailed.
        /// </summary>
        private void RasDialer_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            if (e.Connected)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Dial completed, VPN connection established");
                // Points the watcher at the new connection so a later drop raises
                // RasConnectionWatcher_Disconnected; the connection is kept for hang-up.
                rasConnectionWatcher.Handle = e.Handle;
                _rasConnection = RasConnection.GetActiveConnectionByHandle(e.Handle);
                OvpnProxy_ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.Connected));
            }
            else if (e.Cancelled)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("VPN connection canceled");
                OvpnProxy_ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.Disconnected));
            }
            else if (e.TimedOut)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("VPN connection timed out");
                OvpnProxy_ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.AuthFailed));
            }
            else
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while VPN connection is established: {0}", e.Error.Message);
                OvpnProxy_ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.AuthFailed));
            }
        }

        private void RasDialer_StateChanged(object sender, StateChangedEventArgs e)
        {
            // Dial state names go to the progress notifier, whose ProgressUpdated event moves the
            // connecting progress bar.
            _l2TpProgressNotifier.ParseOutputData(e.State.ToString());
            AppUtils.LogManager.TraceMessage("state: {0}", e.State);
        }

        private void RasDialer_Error(object sender, System.IO.ErrorEventArgs e)
        {
            AppUtils.LogManager.TraceMessage("Dialer Error: {0}", e);
        }

        /// <summary>
        /// The watcher's connect event is otherwise ignored; with IsWinXp set it moves the dial-up
        /// binding to the front.
        /// </summary>
        private void RasConnectionWatcher_Connected(object sender, RasConnectionEventArgs e)
        {
            AppUtils.LogManager.LogCommonAndTraceMessage("Watcher connected (ignored)");
            if (IsWinXp)
            {
                MoveNdisWanAdapterToTop();
            }
        }

        /// <summary>
        /// A dropped RAS link goes through the Disconnected handling and then releases the connect
        /// worker, as ProcessExited does on the proxy path.
        /// </summary>
        private void RasConnectionWatcher_Disconnected(object sender, RasConnectionEventArgs e)
        {
            OvpnProxy_ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.Disconnected));
            AppUtils.LogManager.LogCommonAndTraceMessage("Watcher disconnected");
            _connectionSemaphore.Set();
        }

        private void RasConnectionWatcher_Error(object sender, System.IO.ErrorEventArgs e)
        {
            AppUtils.LogManager.LogCommonAndTraceMessage("Watcher Error: {0}", e);
        }

        private void LikeButton_Click(object sender, EventArgs e)
        {
            AppUtils.OpenUrl("http://www.facebook.com/BrabeZa");
        }

        /// <summary>
        /// AutoReconnect test mode only: the timer fires once per session, is restarted on the next
        /// Connected, and drops the proxy connection.
        /// </summary>
        private void DisconnectTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            _disconnectTimer.Stop();
            _ovpnProxy.Disconnect(true);
        }

        private static void RouteTableManager_RouteTableFailed(object sender, RouteTableErrorEventArgs e)
        {
            AppUtils.LogManager.LogCommonAndTraceMessage("Route table manager error. {0}", e.Message);
        }

        /// <summary>
        /// Shows the warning first when the setting asks for it, then enables smart DNS and
        /// switches the icons, or shows the failure view.
        /// </summary>
        private void SmartDnsEnableButton_Click(object sender, EventArgs e)
        {
            if (Settings.Default.SmartDnsWarningVisible)
            {
                SmartDnsWarningForm form = new SmartDnsWarningForm();
                form.ShowDialog(this);
            }

            if (_smartDnsManager.SetSmartDnsMode())
            {
                ShowView(View.SmartDnsEnabled);
                SetMainFormIcon(SmartDnsIcon);
                systrayIcon.Icon = SmartDnsIcon;
            }
            else
            {
                ShowView(View.SmartDnsFailed);
            }
        }

        private void SmartDnsDisableButton_Click(object sender, EventArgs e)
        {
            _smartDnsManager.ClearSmartDnsMode();
            SetMainFormIcon(DisconnectedIcon);
            systrayIcon.Icon = Resource.disconnected;
            ShowView(View.NotConnected);
        }

        /// <summary>
        /// Raised when the smart DNS settings were reset: it brings the window back, warns modally,
        /// and returns the icons and view to the disconnected state.
        /// </summary>
        private void SmartDnsManager_DnsSettingsResetted(object sender, EventArgs e)
        {
            ShowAppAndHideTrayIcon();
            ShowSmartDnsResetWarning();

            SetMainFormIcon(DisconnectedIcon);
            systrayIcon.Icon = Resource.disconnected;
            ShowView(View.NotConnected);
        }
    }
}
