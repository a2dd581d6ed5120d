using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The client's clock and schedulers: timers and background work on the default scheduler,
    /// UI work on the application's dispatcher.
    /// </summary>
    public class UISyncContext : ISyncContext
    {
        public UISyncContext()
        {
            DispatcherScheduler = new SynchronizationContextScheduler(new DispatcherSynchronizationContext(Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher));
        }

        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        public IScheduler TimerScheduler => Scheduler.Default;

        public IScheduler DefaultScheduler => Scheduler.Default;

        public IScheduler DispatcherScheduler { get; }

        public Task Delay(TimeSpan time) => Task.Delay(time);
    }
}
