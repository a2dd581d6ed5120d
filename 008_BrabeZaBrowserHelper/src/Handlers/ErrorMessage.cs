/*
 * Holds a single error text that is set once in the constructor.
 */
namespace BrabeZa.BrowserHelper.Handlers;

public class ErrorMessage
{
    public ErrorMessage(string errorMessage)
    {
        Message = errorMessage;
    }

    public string Message { get; }
}
