/*
 * Overlay states for the taskbar icon, with two distinct connecting states.
 */
namespace BrabeZa.Client.Windows.Platform
{
    public enum TaskbarIconOverlayStatus
    {
        Empty,
        Connecting1,
        Connecting2,
        Connected,
        Error
    }
}
