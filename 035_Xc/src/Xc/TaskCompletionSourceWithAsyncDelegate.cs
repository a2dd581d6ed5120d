using System;
using System.Threading.Tasks;

namespace Xc
{

    // A task source where completion is dispatched asynchronously.
    //
    // We do this so that continuation happens without holding up the Rust
    // invoking thread.
    //
    // https://devblogs.microsoft.com/pfxteam/executing-taskcompletionsourcetsetresult-continuations-asynchronously/
    // Also see:
    // https://devblogs.microsoft.com/premier-developer/the-danger-of-taskcompletionsourcet-class/
    internal class TaskCompletionSourceWithAsyncDelegate<T, D>
    {
        private System.Runtime.InteropServices.GCHandle h;
        private TaskCompletionSource<T> cs;
        public TaskCompletionSourceWithAsyncDelegate()
        {
            // Pins this object with a GCHandle so it and the delegate it holds cannot be collected
            // while native code may still call back. The handle is freed only on completion.
            h = System.Runtime.InteropServices.GCHandle.Alloc(this);
            // Continuations run on the thread pool, not inline on the native thread that calls
            // back.
            cs = new TaskCompletionSource<T>(
                TaskCreationOptions.RunContinuationsAsynchronously);
        }

        // The delegate. We hold this to keep it alive.
        public D Delegate { get; set; }

        public D WithDelegate(D d)
        {
            this.Delegate = d;
            return this.Delegate;
        }

        public Task<T> Task
        {
            get
            {
                return cs.Task;
            }
        }

        /// <summary>
        /// Completing twice throws from SetResult before Free is reached, so the handle is freed
        /// only once.
        /// </summary>
        public void SetResult(T r) {
            cs.SetResult(r);
            h.Free();
        }

        public void SetException(System.Exception e)
        {
            cs.SetException(e);
            h.Free();
        }
    }
}
