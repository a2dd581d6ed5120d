/*
 * Main shell contract: a conductor and screen that exposes its active screen, its title and its
 * taskbar manager, and receives the window's close event through OnClose.
 */
using System.ComponentModel;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.Windows.Framework.Windows;
using System.Windows;
using System.Windows.Threading;

namespace BrabeZa.Client.Windows.X3
{
    public interface IShellViewModel : IConductor, IScreen, IViewAware, IDetectActiveWindow
    {
        Platform.ITaskbarManager TaskbarManager { get; }
        IScreen ActiveItem { get; }
        string WindowTitle { get; }
        void OnClose(CancelEventArgs e);
    }
}
