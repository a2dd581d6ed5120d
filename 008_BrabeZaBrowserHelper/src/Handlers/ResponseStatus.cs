/*
 * Payload with a single success flag, set only by the constructor.
 */
namespace BrabeZa.BrowserHelper.Handlers;

public class ResponseStatus
{
    public ResponseStatus(bool success)
    {
        Status = success;
    }

    public bool Status { get; private set; }
}
