/*
 * Contract for a startable timer whose callback can also be run on demand.
 */
using System.Threading;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface ITimer
    {
        int Interval { get; set; }
        TimerCallback CallBack { get; set; }

        void Start();
        bool Execute();
    }
}
