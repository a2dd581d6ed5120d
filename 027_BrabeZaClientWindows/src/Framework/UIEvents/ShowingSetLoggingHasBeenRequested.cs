/*
 * Has no members, so an instance carries nothing beyond its type.
 */
namespace BrabeZa.Client.Windows.Framework.UIEvents
{
    public class ShowingSetLoggingHasBeenRequested
    {
    }
}
