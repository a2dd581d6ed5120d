/*
 * Task helpers for fire-and-forget awaiting and for using a SemaphoreSlim as an async lock that
 * disposing releases. The WaitAsync overloads stop waiting after a timeout or cancellation. The
 * shorter overloads all delegate to the three-argument forms, which race the task against a delay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Utils.Disposables;

namespace BrabeZa.Utils
{
    public static class TaskExt
    {
        /// <summary>
        /// Being async void, the caller is not blocked, and an exception from the task is raised on
        /// the captured synchronization context rather than returned to the caller.
        /// </summary>
        public static async void DoNotWaitAsync(this Task task)
        {
            await task;
        }

        /// <summary>
        /// Waits for a semaphore slot and returns a handle whose disposal calls Release, for use in
        /// a using block. If cancelToken fires first, the wait throws and nothing is acquired.
        /// </summary>
        public static async Task<IDisposable> LockAsync(this SemaphoreSlim semaphore,
            CancellationToken cancelToken = default(CancellationToken))
        {
            await semaphore.WaitAsync(cancelToken);
            return new Disposable(() => semaphore.Release());
        }

        #region Task.WaitAsync

        public static Task WaitAsync(this Task task, TimeSpan timeout)
        {
            return task.WaitAsync(timeout, default(CancellationToken));
        }

        /// <summary>
        /// With an infinite timeout, only cancelToken can end the wait early.
        /// </summary>
        public static Task WaitAsync(this Task task, CancellationToken cancelToken)
        {
            return task.WaitAsync(Timeout.InfiniteTimeSpan, cancelToken);
        }

        /// <summary>
        /// If the task finishes first, its completion or exception is passed on. Otherwise it
        /// throws OperationCanceledException if cancelToken fired, or TimeoutException if not. The
        /// task itself keeps running either way.
        /// </summary>
        public static async Task WaitAsync(this Task task, TimeSpan timeout, CancellationToken cancelToken)
        {
            using (var delayCts = CancellationTokenSource.CreateLinkedTokenSource(cancelToken))
            {
                var delayTask = Task.Delay(timeout, delayCts.Token);
                if (await Task.WhenAny(task, delayTask) == task)
                {
                    // Cancelling stops the pending delay timer once it is no longer needed.
                    delayCts.Cancel();
                    await task;
                    return;
                }
            }

            // Reached when the delay won, either because it elapsed or because the linked token
            // cancelled it.
            cancelToken.ThrowIfCancellationRequested();
            throw new TimeoutException();
        }

        #endregion

        #region Task<T>.WaitAsync

        public static Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout)
        {
            return task.WaitAsync(timeout, default(CancellationToken));
        }

        public static Task<T> WaitAsync<T>(this Task<T> task, CancellationToken cancelToken)
        {
            return task.WaitAsync(Timeout.InfiniteTimeSpan, cancelToken);
        }

        /// <summary>
        /// Same race as the non-generic form, but it returns the task's result when the task wins.
        /// </summary>
        public static async Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout, CancellationToken cancelToken)
        {
            using (var delayCts = CancellationTokenSource.CreateLinkedTokenSource(cancelToken))
            {
                var delayTask = Task.Delay(timeout, delayCts.Token);
                if (await Task.WhenAny(task, delayTask) == task)
                {
                    delayCts.Cancel();
                    return await task;
                }
            }

            cancelToken.ThrowIfCancellationRequested();
            throw new TimeoutException();
        }

        #endregion
    }
}
