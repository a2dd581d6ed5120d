/*
 * Base for popup messages, holding a display duration and the Identifier used to close them; Init
 * does nothing.
 */
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public abstract class PopupMessage : IMessage
{
    public PopupDuration Duration { get; set; }

    public string? Identifier { get; set; }

    public void Init()
    {
    }
}
