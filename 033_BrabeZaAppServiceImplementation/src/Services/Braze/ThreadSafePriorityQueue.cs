/*
 * Wraps a PriorityQueue so that enqueue, dequeue and an all-elements check each run under a single
 * lock object, letting callers on different threads share one queue. The lowest priority value
 * dequeues first.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrabeZa.AppService.Implementation.Services.Braze
{
    public class ThreadSafePriorityQueue<TElement, TPriority>
    {
        private readonly PriorityQueue<TElement, TPriority> _queue;
        private readonly object _syncRoot = new object();

        public ThreadSafePriorityQueue()
        {
            _queue = new PriorityQueue<TElement, TPriority>();
        }

        public bool All(System.Func<TElement, bool> predicate)
        {
            lock (_syncRoot)
            {
                // The predicate runs inside the lock over the elements in no set order; on an
                // empty queue it returns true.
                return _queue.UnorderedItems.All(x => predicate(x.Element));
            }
        }

        public void Enqueue(TElement element, TPriority priority)
        {
            lock (_syncRoot)
            {
                _queue.Enqueue(element, priority);
            }
        }

        public bool TryDequeue(out TElement element, out TPriority priority)
        {
            lock (_syncRoot)
            {
                return _queue.TryDequeue(out element, out priority);
            }
        }
    }
}
