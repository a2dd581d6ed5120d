/*
 * Immutable message that pairs an integer progress value with whether cancelling is allowed, and
 * the constructor sets both.
 */
namespace BrabeZa.Client.Windows.SpeedTest
{
    public class SpeedTestProgressEvent
    {
        public SpeedTestProgressEvent(int progress, bool canCancel)
        {
            Progress = progress;
            CanCancel = canCancel;
        }

        public int Progress { get; }

        public bool CanCancel { get; }
    }
}
