/*
 * Lists four named browsers plus an Unknown member for everything else.
 */
namespace BrabeZa.Client.Windows.Platform.Browsers
{
    public enum Browser
    {
        Firefox,
        Chrome,
        Edge,
        InternetExplorer,
        Unknown
    }
}
