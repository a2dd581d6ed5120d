using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.Activation.Setup;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The shell's start: the state machine's statuses and screens, the engine's status stream that
    /// drives it, and what closing the main window does.
    /// </summary>
    public partial class ShellViewModel
    {
        private IScreen _whatsNew;

        /// <summary>
        /// The panel shown over the current screen (ShellView's WhatsNew), null when there is none.
        /// </summary>
        public IScreen WhatsNew
        {
            get => _whatsNew;
            set
            {
                _whatsNew = value;
                NotifyOfPropertyChange(() => WhatsNew);
            }
        }

        /// <summary>
        /// Runs once, off the UI thread, from the constructor. Each engine status is handed to the
        /// state machine on the UI thread, which activates the status's screen; the context follows
        /// the machine's state, which the windows and tray commands key on.
        /// </summary>
        private void Bootstrap()
        {
            Log.Info("Bootstrap...");
            Define();
            SetupStateMachine();

            // The context follows every switch of the machine: the engine's statuses and the
            // transitions the screens run (e.g. Connecting as soon as CONNECT is clicked).
            var activateScreen = SM.ActivateScreen;
            SM.ActivateScreen = state =>
            {
                _context.CurrentState = state;
                return activateScreen(state);
            };

            // While a setup screen installs the drivers the engine's statuses are not shown; the
            // screen clears IsInstalling, shows NotConnected and initialises the core itself
            // (SetupViewModelBase.SetUpVpn).
            _disposables.Add(_coreService.StatusChanges
                .ObserveOn(_sync.DispatcherScheduler)
                .Where(_ => !IsInstalling)
                .Subscribe(statusEvent =>
                {
                    Log.Debug(h => h("Status {0} ({1})", statusEvent.Status, statusEvent.Reason));
                    SM.ActivateStatusExternally(statusEvent.Status, new StatusParams(statusEvent.Reason));
                }));

            if (IoC.Get<SetupViewModel>().IsSetUpRequired)
            {
                // Missing drivers: first install, install after an upgrade, or a repair.
                IsInstalling = true;
                SM.ActivateStatusExternally(_upgradeManager.IsFirstRun ? ApplicationStatus.Installing
                    : _upgradeManager.IsFirstRunAfterUpgrade ? ApplicationStatus.Upgrading
                    : ApplicationStatus.Repairing);
            }
            else
            {
                _coreService.Initialize();
            }

            // The versions of this run are stored; the upgrade manager keeps answering from the
            // ones it read at its start.
            _upgradeManager.Upgrade();
            StartStoppedServices();
            _isStarted = true;
            Log.Info("Bootstrap done");
        }

        /// <summary>
        /// The window manager asks this before the main window closes (its close box, or TryClose
        /// from Quit and Restart).
        /// </summary>
        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default)
        {
            var e = new CancelEventArgs();
            OnClose(e);
            return Task.FromResult(!e.Cancel);
        }

        /// <summary>
        /// Closing the main window hides it to the tray; only Quit and Restart let it close, and
        /// then the application ends (Restart starts it again first). Quitting disconnects a
        /// connection first, as the quit confirmation says.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            switch (_closeMode)
            {
                case ShellCloseMode.Quit:
                    if (ApplicationStatusHelper.IsConnection(_context.CurrentStatus))
                        _vpnService.DisconnectAndQuit();
                    Application.Current?.Shutdown();
                    break;
                case ShellCloseMode.Restart:
                    Process.Start(Environment.ProcessPath);
                    Application.Current?.Shutdown();
                    break;
                default:
                    e.Cancel = true;
                    _appWindowManager.MinimizeAndHide();
                    break;
            }
        }
    }
}
