using System.Reactive.Concurrency;

namespace BrabeZa.Common.Shared {
    /// <summary>
    /// The Rx scheduler for timers, replaceable in tests.
    /// </summary>
    public interface ISchedulerProvider {
        IScheduler DefaultScheduler { get; }
    }

    public class SchedulerProvider : ISchedulerProvider {
        public IScheduler DefaultScheduler => Scheduler.Default;
    }
}
