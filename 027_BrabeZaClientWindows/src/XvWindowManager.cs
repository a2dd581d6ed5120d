using Caliburn.Micro;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The client's window manager: the one instance behind IWindowManager, showing a view model's
    /// view as a window or a modal dialog.
    /// </summary>
    public class XvWindowManager : WindowManager
    {
    }
}
