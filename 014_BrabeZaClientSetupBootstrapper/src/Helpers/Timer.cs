using System.Threading;

namespace BrabeZa.Client.Setup.Bootstrapper.Helpers
{
    public interface ITimer
    {
        TimerCallback Callback { get; set; }

        void Start(int periodMilliseconds);

        void Stop();
    }

    /// <summary>
    /// A periodic timer whose callback can be changed or cleared while it runs.
    /// </summary>
    public class Timer : ITimer
    {
        private System.Threading.Timer _timer;

        public TimerCallback Callback { get; set; }

        public void Start(int periodMilliseconds)
        {
            Stop();
            _timer = new System.Threading.Timer(state => Callback?.Invoke(state), null, periodMilliseconds, periodMilliseconds);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
