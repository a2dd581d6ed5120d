/*
 * A single event for log listeners, carrying either a new line or a clear signal.
 */
namespace BrabeZa.VpnService.Implementation.Logging
{
    public class LogMessage
    {
        public string Message { get; set; }
        public bool Clear { get; set; }
    }
}
