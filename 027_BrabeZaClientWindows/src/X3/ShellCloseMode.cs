/*
 * Ways the shell can close: none, minimize, quit or restart.
 */
namespace BrabeZa.Client.Windows.X3
{
    public enum ShellCloseMode
    {
        None,
        Minimize,
        Quit,
        Restart
    }
}
