using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Common.Threading
{
    public static class TaskEx
    {
        /// <summary>
        /// The timed-out task is not cancelled and keeps running; a negative timeout other than -1
        /// makes Task.Delay throw.
        /// </summary>
        public static async Task<T> WithTimeout<T>(this Task<T> task, int timeout)
        {
            var timeoutTask = Task.Delay(timeout);
            // WhenAny never faults, so a faulted task is rethrown by the await below rather than
            // here.
            if (await Task.WhenAny(task, timeoutTask) == task)
            {
                return await task;
            }
            throw new TimeoutException();
        }

        public static async Task WithTimeout(this Task task, int timeout)
        {
            var timeoutTask = Task.Delay(timeout);
            if (await Task.WhenAny(task, timeoutTask) == task)
            {
                await task;
            }
            else
            {
                throw new TimeoutException();
            }
        }

        public static Task<T> FromEvent<T>(
            Action<Action<T>> subscribe,
            Action<Action<T>> unsubscribe,
            Func<T, bool> predicate = null,
            CancellationToken cancelToken = default
            )
        {
            var completion = new TaskCompletionSource<T>();
            // Cancellation ends the task and unsubscribes the handler.
            var cancellation = cancelToken.Register(() => completion.TrySetCanceled());

            void OnEventRaised(T value)
            {
                if (predicate is null || predicate(value))
                {
                    // Try-methods are used because cancellation and a matching event can race, and
                    // the first to complete wins.
                    cancellation.Dispose();
                    completion.TrySetResult(value);
                    // The handler unsubscribes itself, so only the first matching event completes
                    // the task.
                    unsubscribe(OnEventRaised);
                }
            }

            subscribe(OnEventRaised);
            completion.Task.ContinueWith(_ => unsubscribe(OnEventRaised), CancellationToken.None,
                TaskContinuationOptions.OnlyOnCanceled | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);

            return completion.Task;
        }

        public static Task<(T1, T2)> FromEvent<T1, T2>(
            Action<Action<T1, T2>> subscribe,
            Action<Action<T1, T2>> unsubscribe,
            Func<T1, T2, bool> predicate,
            CancellationToken cancelToken = default
            )
        {
            var completion = new TaskCompletionSource<(T1, T2)>();
            var cancellation = cancelToken.Register(() => completion.TrySetCanceled());

            void OnEventRaised(T1 value1, T2 value2)
            {
                // Unlike the single-value overload, the predicate is required here and a null one
                // throws on the first event.
                if (predicate(value1, value2))
                {
                    cancellation.Dispose();
                    completion.TrySetResult((value1, value2));
                    unsubscribe(OnEventRaised);
                }
            }

            subscribe(OnEventRaised);
            completion.Task.ContinueWith(_ => unsubscribe(OnEventRaised), CancellationToken.None,
                TaskContinuationOptions.OnlyOnCanceled | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);

            return completion.Task;
        }

        public static async Task<T> FromEvent<T>(
            Func<T> getCurrentValue,
            Action<Action<T>> subscribe,
            Action<Action<T>> unsubscribe,
            Func<T, bool> predicate
            )
        {
            var cancelCompletion = new CancellationTokenSource();
            // Subscribing before reading the current value means a change between the read and the
            // subscription is still caught.
            var completion = TaskEx.FromEvent((Action<T> h) => subscribe(h),
                (Action<T> h) => unsubscribe(h),
                (T value) => predicate(value),
                cancelToken: cancelCompletion.Token);

            var currentValue = getCurrentValue();
            if (predicate(currentValue))
            {
                // Cancelling drops the pending completion and unsubscribes the handler.
                cancelCompletion.Cancel();
                return currentValue;
            }
            return await completion;
        }

        public static async Task<(T1, T2)> FromEvent<T1, T2>(
            Func<(T1, T2)> getCurrentValue,
            Action<Action<T1, T2>> subscribe,
            Action<Action<T1, T2>> unsubscribe,
            Func<T1, T2, bool> predicate
            )
        {
            var cancelCompletion = new CancellationTokenSource();
            var completion = TaskEx.FromEvent<T1, T2>((Action<T1, T2> h) => subscribe(h),
                (Action<T1, T2> h) => unsubscribe(h),
                predicate: (T1 value1, T2 value2) => predicate(value1, value2),
                cancelToken: cancelCompletion.Token);

            var currentValue = getCurrentValue();
            if (predicate(currentValue.Item1, currentValue.Item2))
            {
                cancelCompletion.Cancel();
                return currentValue;
            }
            return await completion;
        }

        public static Task WaitAsync(this Task task, TimeSpan timeout)
        {
            return task.WaitAsync(timeout, CancellationToken.None);
        }

        public static Task WaitAsync(this Task task, CancellationToken cancelToken)
        {
            return task.WaitAsync(Timeout.InfiniteTimeSpan, cancelToken);
        }


        public static async Task WaitAsync(this Task task, TimeSpan timeout, CancellationToken cancelToken)
        {
            // Task.Delay with an infinite TimeSpan waits only on the token, so the overloads that
            // pass a token alone never time out.
            using var delayCts = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
            var timeoutTask = Task.Delay(timeout, delayCts.Token);
            if (await Task.WhenAny(task, timeoutTask) == task)
            {
                delayCts.Cancel();
                await task;
            }
            else
            {
                // A cancelled token is reported as cancellation rather than as a timeout.
                cancelToken.ThrowIfCancellationRequested();
                throw new TimeoutException();
            }
        }


        public static Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout)
        {
            return task.WaitAsync(timeout, CancellationToken.None);
        }

        public static Task<T> WaitAsync<T>(this Task<T> task, CancellationToken cancelToken)
        {
            return task.WaitAsync(Timeout.InfiniteTimeSpan, cancelToken);
        }


        public static async Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout, CancellationToken cancelToken)
        {
            using var delayCts = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
            var timeoutTask = Task.Delay(timeout, delayCts.Token);
            if (await Task.WhenAny(task, timeoutTask) == task)
            {
                delayCts.Cancel();
                return await task;
            }
            cancelToken.ThrowIfCancellationRequested();
            throw new TimeoutException();
        }
    }
}
