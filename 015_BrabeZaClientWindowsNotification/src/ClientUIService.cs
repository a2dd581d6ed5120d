/*
 * Tracks the client UI process by its process name and launches its executable with a screen
 * argument. The constructor records the start time of any client already running, then polls every
 * five seconds on the sync context's scheduler. Each poll compares the newest start time with the
 * last one seen and, on a new value, sets UIHasJustLaunched, whose change notification lets
 * subscribers react to a fresh launch. The three Open methods all go through StartClient, which
 * builds the path from this app's base directory and hands it to the process service.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Utils.Services.Processes;

namespace BrabeZa.Client.Windows.Notification.App
{
    /// <summary>
    /// Watches the client UI process (BrabeZa.exe, installed next to this app) and starts it, with
    /// the screen to open as its argument.
    /// </summary>
    public class ClientUIService : PropertyChangedBase, IClientUIService
    {
        public const string ClientProcessName = "BrabeZa";
        public const string PaymentFailedArgument = "paymentfailed";
        public const string UnsecureNetworkArgument = "unsecurenetwork";

        private static readonly ILog Log = LogManager.GetLogger<ClientUIService>();
        /// <summary>
        /// A client that starts and exits between two polls is never seen.
        /// </summary>
        private static readonly TimeSpan WatchInterval = TimeSpan.FromSeconds(5);

        private readonly IProcessService _processService;
        private DateTime? _lastSeenStart;
        private DateTime? _uiHasJustLaunched;

        public ClientUIService(IProcessService processService, ISyncContext syncContext)
        {
            _processService = processService;
            // Seeded before polling begins, so a client already running when this service is built
            // is not reported as just launched.
            _lastSeenStart = StartingTimeOfClientApp;

            // Ticks run on the sync context's default scheduler, so UIHasJustLaunched changes are
            // raised there.
            Observable.Interval(WatchInterval, syncContext.DefaultScheduler)
                .Subscribe(_ => WatchClientStart());
        }

        public bool IsClientAppForeground
        {
            get
            {
                // Reads the process id that owns the foreground window; it stays 0 when there is
                // no foreground window, and the next line treats 0 as not foreground.
                GetWindowThreadProcessId(GetForegroundWindow(), out var processId);
                return processId != 0 && Process.GetProcessById((int)processId).ProcessName == ClientProcessName;
            }
        }

        /// <summary>
        /// Max over nullable start times gives the newest instance's start, or null when no process
        /// has the name; instances started at t1 &lt; t2 give t2.
        /// </summary>
        public DateTime? StartingTimeOfClientApp =>
            Process.GetProcessesByName(ClientProcessName).Select(p => (DateTime?)p.StartTime).Max();

        public DateTime? UIHasJustLaunched
        {
            get => _uiHasJustLaunched;
            // Raises PropertyChanged for this property on every assignment.
            private set
            {
                _uiHasJustLaunched = value;
                NotifyOfPropertyChange();
            }
        }

        public void OpenClientApp() => StartClient(string.Empty);

        public void OpenClientAppPaymentFailed() => StartClient(PaymentFailedArgument);

        /// <summary>
        /// Quoting the network name keeps a name with spaces, such as Home WiFi, together as one
        /// argument after the screen name.
        /// </summary>
        public void OpenClientAppUnsecureNetwork(string networkName) => StartClient($"{UnsecureNetworkArgument} \"{networkName}\"");

        private void StartClient(string arguments)
        {
            // The client executable must sit in this app's base directory, named after
            // ClientProcessName.
            var path = Path.Combine(global::System.AppContext.BaseDirectory, ClientProcessName + ".exe");
            Log.Info($"Opening the client app: {path} {arguments}");
            _processService.StartProcess(path, arguments);
        }

        private void WatchClientStart()
        {
            var start = StartingTimeOfClientApp;
            // With last seen null and a client started at T, T differs, so T is published; the
            // next tick sees T again and publishes nothing.
            if (start.HasValue && start != _lastSeenStart)
            {
                UIHasJustLaunched = start;
            }

            // Stored on every tick, null included, so a client that exits and starts again is
            // reported anew.
            _lastSeenStart = start;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    }
}
