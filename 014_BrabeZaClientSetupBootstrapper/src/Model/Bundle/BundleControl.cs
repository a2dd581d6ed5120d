using System.Threading;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    /// <summary>
    /// Lets the user interface pause the engine callbacks (while the cancel screen is shown) and
    /// cancel the bundle; the engine threads see it through CheckCancel.
    /// </summary>
    public class BundleControl : IBundleControl
    {
        private readonly ManualResetEvent _running = new ManualResetEvent(true);
        private volatile bool _isCancelled;

        public bool IsCancelled => _isCancelled;

        public bool CheckCancel()
        {
            _running.WaitOne();
            return _isCancelled;
        }

        public void Pause()
        {
            _running.Reset();
        }

        public void Continue()
        {
            _running.Set();
        }

        public void Cancel()
        {
            _isCancelled = true;
            _running.Set();
        }
    }
}
