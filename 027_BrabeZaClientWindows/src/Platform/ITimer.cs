/*
 * Timer contract: settable interval, a TimerCallback to invoke, Start, and a boolean-returning
 * Execute.
 */
using System.Threading;

namespace BrabeZa.Client.Windows.Platform
{
    public interface ITimer
    {
        int Interval { get; set; }
        TimerCallback CallBack { get; set; }
        void Start();
        bool Execute();
    }
}
