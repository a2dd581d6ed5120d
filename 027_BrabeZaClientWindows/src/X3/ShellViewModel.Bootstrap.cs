using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Windows;
using Caliburn.Micro;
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
        /// the machine's current state, which the windows and tray commands key on.
        /// </summary>
        private void Bootstrap()
        {
            Log.Info("Bootstrap...");
            Define();
            SetupStateMachine();

            _disposables.Add(_coreService.StatusChanges
                .ObserveOn(_sync.DispatcherScheduler)
                .Subscribe(statusEvent =>
                {
                    Log.Debug(h => h("Status {0} ({1})", statusEvent.Status, statusEvent.Reason));
                    SM.ActivateStatusExternally(statusEvent.Status, new StatusParams(statusEvent.Reason));
                    _context.CurrentState = SM.CurrentState;
                }));

            _coreService.Initialize();
            StartStoppedServices();
            _isStarted = true;
            Log.Info("Bootstrap done");
        }

        /// <summary>
        /// Closing the main window hides it to the tray; only Quit and Restart let it close, and
        /// then the application ends (Restart starts it again first).
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            switch (_closeMode)
            {
                case ShellCloseMode.Quit:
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
