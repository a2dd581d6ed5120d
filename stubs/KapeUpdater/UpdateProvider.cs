// Stand-in for KAPE.Updater's update provider (the timer-driven check against the update server, wyUpdate strategy):
// a check asks the update address for the latest version (the first line of its answer) and finds an update when it
// is newer than the running program's; no answer: no update. The provider keeps its running state and the
// app-window leases that hold updates back, and hands a found update to the executor as the library does.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using KAPE.Updater.Interfaces;

namespace KAPE.Updater.Interfaces
{
    public interface IUpdateProvider
    {
        event Action<bool> UpdatesAvailableChanged;

        bool IsRunning { get; }

        bool UpdatesAvailable { get; }

        void Start();

        void Stop();

        /// <summary>Checks the update server now; true when an update is available.</summary>
        bool SearchForUpdates();

        /// <summary>Installs the available update now, with the app in the foreground.</summary>
        void PerformForegroundUpdate();

        /// <summary>Holds updates back while the returned lease is not disposed.</summary>
        IDisposable SetAppWindowToUsedState();
    }

    public interface ITimerFactory
    {
        Timer Create(TimerCallback callback, TimeSpan dueTime, TimeSpan period);
    }
}

namespace KAPE.Updater.UpdaterStrategies.WyUpdate
{
    public class TimerFactory : ITimerFactory
    {
        public Timer Create(TimerCallback callback, TimeSpan dueTime, TimeSpan period) => new Timer(callback, null, dueTime, period);
    }

    /// <summary>The update server's address: the BRABEZA_UPDATE_URI setting, else the local machine.</summary>
    public class WyUpdateUriProvider : IUpdateUriProvider
    {
        public Uri Provide() => new Uri(Environment.GetEnvironmentVariable("BRABEZA_UPDATE_URI") ?? "http://127.0.0.1/updates/");
    }

    public class WyUpdateProvider : IUpdateProvider
    {
        private static readonly TimeSpan _checkPeriod = TimeSpan.FromHours(4);
        private readonly IUpdateExecutor _executor;
        private readonly ITimerFactory _timerFactory;
        private readonly IUpdateUriProvider _uriProvider;
        private readonly HashSet<Lease> _leases = new HashSet<Lease>();
        private Timer _timer;

        public WyUpdateProvider(IUpdateExecutor executor, ITimerFactory timerFactory, IUpdateUriProvider uriProvider)
        {
            _executor = executor;
            _timerFactory = timerFactory;
            _uriProvider = uriProvider;
        }

        public event Action<bool> UpdatesAvailableChanged;

        public bool IsRunning => _timer != null;

        public bool UpdatesAvailable { get; private set; }

        public bool IsAppWindowUsed { get { lock (_leases) { return _leases.Count > 0; } } }

        public void Start()
        {
            if (_timer != null)
            {
                return;
            }
            _executor.Start();
            _timer = _timerFactory.Create(_ => Check(false), TimeSpan.Zero, _checkPeriod);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public bool SearchForUpdates() => Check(false);

        public void PerformForegroundUpdate()
        {
            if (UpdatesAvailable)
            {
                _executor.PerformUpdate(true);
            }
        }

        public IDisposable SetAppWindowToUsedState()
        {
            var lease = new Lease(this);
            lock (_leases) { _leases.Add(lease); }
            return lease;
        }

        private bool Check(bool foreground)
        {
            var available = LatestVersion() > (Assembly.GetEntryAssembly() ?? typeof(WyUpdateProvider).Assembly).GetName().Version;
            if (available != UpdatesAvailable)
            {
                UpdatesAvailable = available;
                UpdatesAvailableChanged?.Invoke(available);
            }
            if (available && !IsAppWindowUsed)
            {
                _executor.PerformUpdate(foreground);
            }
            return available;
        }

        /// <summary>The version the update address answers with; null when it does not answer.</summary>
        private Version LatestVersion()
        {
            try
            {
                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var answer = http.GetStringAsync(_uriProvider.Provide()).GetAwaiter().GetResult();
                    return Version.TryParse(answer.Split('\n')[0].Trim(), out var version) ? version : null;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                return null;
            }
        }

        private sealed class Lease : IDisposable
        {
            private readonly WyUpdateProvider _owner;

            public Lease(WyUpdateProvider owner) => _owner = owner;

            public void Dispose()
            {
                lock (_owner._leases) { _owner._leases.Remove(this); }
            }
        }
    }
}
