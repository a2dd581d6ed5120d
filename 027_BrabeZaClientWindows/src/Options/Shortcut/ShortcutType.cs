/*
 * Tells web-link shortcuts from app-path ones. WebsiteLink has the value zero and so is the
 * default.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    public enum ShortcutType
    {
        WebsiteLink,
        AppPath
    }
}
