using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Common.Shared.Threading {
    public static class TaskExtensions {
        /// <summary>
        /// True when the task has not finished within the timeout.
        /// </summary>
        public static async Task<bool> HasTimedOut(this Task task, int timeoutMilliseconds) {
            var finished = await Task.WhenAny(task, Task.Delay(timeoutMilliseconds)).ConfigureAwait(false);
            return finished != task;
        }
    }

    /// <summary>
    /// The scheduler the services run their background work on.
    /// </summary>
    public interface ISyncContext {
        TaskScheduler DefaultTaskScheduler { get; }
    }

    public class SyncContext : ISyncContext {
        public TaskScheduler DefaultTaskScheduler => TaskScheduler.Default;
    }

    public interface ITaskFactory {
        Task Run(Func<Task> action);
        Task Run(Action action);

        /// <summary>
        /// Runs a long-lived loop on its own thread.
        /// </summary>
        Task RunLong(Action action, CancellationToken cancellationToken);
    }

    public class TaskFactory : ITaskFactory {
        public Task Run(Func<Task> action) => Task.Run(action);

        public Task Run(Action action) => Task.Run(action);

        public Task RunLong(Action action, CancellationToken cancellationToken) {
            return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
    }
}
