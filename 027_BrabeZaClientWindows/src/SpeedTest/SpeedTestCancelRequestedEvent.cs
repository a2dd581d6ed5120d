/*
 * Carries no data, so its type alone is the whole message.
 */
namespace BrabeZa.Client.Windows.SpeedTest
{
    public class SpeedTestCancelRequestedEvent
    {
    }
}
