// Stand-in for the SmartThreadPool library (Amib.Threading): a fixed set of worker threads over a
// queue, started suspended until Start, with Cancel (queued items are dropped and running items
// see IsWorkItemCanceled), WaitForIdle and Shutdown. Only the members BrabeZa calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    public class SmartThreadPool : IDisposable
    {
        [ThreadStatic] private static SmartThreadPool _currentPool;

        private readonly Queue<KeyValuePair<WaitCallback, object>> _queue = new Queue<KeyValuePair<WaitCallback, object>>();
        private readonly object _lock = new object();
        private readonly int _idleTimeout;
        private readonly int _maxThreads;
        private readonly List<Thread> _threads = new List<Thread>();
        private bool _started;
        private bool _shutdown;
        private volatile bool _canceled;
        private int _running;

        public SmartThreadPool(int idleTimeout, int maxWorkerThreads)
        {
            // Items queued before Start wait for it, whereas the library's pool made with this
            // constructor starts running items at once.
            if (maxWorkerThreads < 1) throw new ArgumentOutOfRangeException("maxWorkerThreads");
            _idleTimeout = idleTimeout;
            _maxThreads = maxWorkerThreads;
        }

        /// <summary>
        /// True inside a work item whose pool was cancelled.
        /// </summary>
        public static bool IsWorkItemCanceled
        {
            get { var pool = _currentPool; return pool != null && pool._canceled; }
        }

        public void QueueWorkItem(WaitCallback callback, object state)
        {
            lock (_lock)
            {
                if (_shutdown) throw new InvalidOperationException("The pool has been shut down.");
                _queue.Enqueue(new KeyValuePair<WaitCallback, object>(callback, state));
                if (_started) EnsureThreads();
                Monitor.PulseAll(_lock);
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
                EnsureThreads();
                Monitor.PulseAll(_lock);
            }
        }

        public void Cancel()
        {
            lock (_lock)
            {
                // The flag is never reset, so items queued after Cancel also see
                // IsWorkItemCanceled; in the library Cancel affects only items already queued or
                // running.
                _canceled = true;
                _queue.Clear();
                Monitor.PulseAll(_lock);
            }
        }

        public void WaitForIdle()
        {
            lock (_lock)
            {
                while (_queue.Count > 0 || _running > 0)
                    Monitor.Wait(_lock);
            }
        }

        public void Shutdown()
        {
            lock (_lock)
            {
                _shutdown = true;
                _queue.Clear();
                Monitor.PulseAll(_lock);
            }
        }

        public void Dispose()
        {
            Shutdown();
        }

        private void EnsureThreads()
        {
            _threads.RemoveAll(t => !t.IsAlive);
            while (_threads.Count < Math.Min(_maxThreads, _queue.Count + _running))
            {
                var thread = new Thread(Work) { IsBackground = true, Name = "SmartThreadPool worker" };
                _threads.Add(thread);
                thread.Start();
            }
        }

        private void Work()
        {
            while (true)
            {
                KeyValuePair<WaitCallback, object> item;
                lock (_lock)
                {
                    while (_queue.Count == 0 && !_shutdown)
                    {
                        if (!Monitor.Wait(_lock, _idleTimeout)) break;
                    }
                    if (_queue.Count == 0)
                    {
                        _threads.Remove(Thread.CurrentThread);
                        return;
                    }
                    item = _queue.Dequeue();
                    _running++;
                }
                // An exception from a work item is discarded here, where the library keeps it in
                // the item's result and GetResult rethrows it.
                try
                {
                    _currentPool = this;
                    item.Key(item.Value);
                }
                catch (Exception)
                {
                }
                finally
                {
                    _currentPool = null;
                    lock (_lock)
                    {
                        _running--;
                        Monitor.PulseAll(_lock);
                    }
                }
            }
        }
    }
}
