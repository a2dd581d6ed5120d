/*
 * Forwards IMutex calls to a wrapped Mutex so that code can depend on an interface. The wrapper
 * disposes the mutex it holds.
 */
using System;
using System.Threading;

namespace BrabeZa.Utils.Threading
{
    public class MutexWrapper : IMutex
    {
        private readonly Mutex _mutex;

        public MutexWrapper(Mutex mutex)
        {
            _mutex = mutex ?? throw new ArgumentNullException(nameof(mutex));
        }

        public bool WaitOne()
        {
            return _mutex.WaitOne();
        }

        public bool WaitOne(TimeSpan timeout)
        {
            return _mutex.WaitOne(timeout);
        }

        /// <summary>
        /// Throws unless the calling thread owns the mutex, so it must follow a successful WaitOne
        /// on that same thread.
        /// </summary>
        public void ReleaseMutex()
        {
            _mutex.ReleaseMutex();
        }

        public void Dispose()
        {
            _mutex.Dispose();
        }
    }
}
