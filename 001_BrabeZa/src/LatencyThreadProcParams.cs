/*
 * Carries the state of one ping work item through the thread pool: the worker that receives
 * progress reports, and the slot index for the reply.
 */
using System.ComponentModel;

namespace BrabeZa
{
    public class LatencyThreadProcParams
    {
        public LatencyThreadProcParams(BackgroundWorker worker, int attemptIndex)
        {
            Worker = worker;
            AttemptIndex = attemptIndex;
        }

        public BackgroundWorker Worker { get; private set; }

        public int AttemptIndex { get; private set; }
    }
}
