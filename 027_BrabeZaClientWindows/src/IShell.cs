using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The shell as the screens see it: the state machine, the install flag and the app's lifetime.
    /// </summary>
    public interface IShell
    {
        IXvStateMachine SM { get; }
        bool IsInstalling { get; set; }

        void Connect(string locationId);
        void Disconnect();
        void Quit();
        void TryQuit();
        void Restart();
    }
}
