/*
 * Holds one diagnostics log line and a Clear flag for subscribers.
 */
namespace BrabeZa.VpnService.Implementation.Logging;

public class LogMessage
{
    public string Message { get; set; }

    public bool Clear { get; set; }
}
