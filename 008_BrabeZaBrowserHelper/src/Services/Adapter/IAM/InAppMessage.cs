/*
 * Holds the button text, button URL and plain message text of an in-app message. Each of the three
 * may be null, and none can change after the constructor sets it.
 */
namespace BrabeZa.BrowserHelper.Services.Adapter.IAM
{
    public class InAppMessage
    {
        public InAppMessage(string? buttonText, string? buttonUrl, string? simpleMessage)
        {
            ButtonText = buttonText;
            ButtonUrl = buttonUrl;
            SimpleMessage = simpleMessage;
        }

        public string? ButtonText { get; }

        public string? ButtonUrl { get; }

        public string? SimpleMessage { get; }
    }
}
