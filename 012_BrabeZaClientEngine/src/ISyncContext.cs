/*
 * Supplies local and UTC clocks, three Rx schedulers and an awaitable delay, so timing-dependent
 * code can take all of them from one injected object.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

namespace BrabeZa.Client.Engine
{
    public interface ISyncContext
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }

        IScheduler TimerScheduler { get; }

        IScheduler DefaultScheduler { get; }

        IScheduler DispatcherScheduler { get; }

        Task Delay(TimeSpan time);
    }
}
