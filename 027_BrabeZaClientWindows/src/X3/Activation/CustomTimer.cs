/*
 * One-shot timer that runs CallBack Interval seconds after Start; Execute runs it at once and
 * cancels the pending run.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace BrabeZa.Client.Windows.X3.Activation
{
    [ExcludeFromCodeCoverage]
    public class CustomTimer : ITimer
    {
        Timer _timer;

        public int Interval { get; set; }
        public TimerCallback CallBack { get; set; }

        /// <summary>
        /// Interval is in seconds and is converted to milliseconds; a period of -1 makes the timer
        /// fire only once.
        /// </summary>
        public void Start() => _timer = new Timer(CallBack, null, Interval * 1000, -1);

        public bool Execute()
        {
            if (CallBack == null) return false;
            if (_timer == null) return false;
            CallBack(null);
            // Disabling the due time stops the scheduled run from following this manual one.
            _timer.Change(-1, -1);
            return true;
        }
    }
}
