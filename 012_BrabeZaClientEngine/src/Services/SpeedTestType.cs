/*
 * Lists the kinds of speed test; Unknown is 0 and the default.
 */
namespace BrabeZa.Client.Engine.Services
{
    public enum SpeedTestType
    {
        Unknown,
        Common,
        Latency,
        Download
    }
}
