using System;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Framework.Windows
{
    /// <summary>
    /// A window's activation and mouse enter/leave events, as the idle detector watches them.
    /// </summary>
    public interface IActiveWindow
    {
        event EventHandler Activated;
        event EventHandler Deactivated;
        event MouseEventHandler MouseEnter;
        event MouseEventHandler MouseLeave;

        void RegisterWindow();
        void DeregisterWindow();
    }

    /// <summary>
    /// A screen whose window is registered with the idle detector while it is shown.
    /// </summary>
    public interface IDetectActiveWindow : Caliburn.Micro.IViewAware
    {
        IActiveWindow ActiveWindow { get; set; }
    }
}
