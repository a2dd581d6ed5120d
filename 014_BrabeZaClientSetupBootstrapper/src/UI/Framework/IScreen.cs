/*
 * Screen contracts of the UI framework. A screen is activated and deactivated and raises matching
 * events. A conductor keeps one active screen among others, and a dialog screen exposes the result
 * of the user's choice.
 */
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public interface IScreen
    {
        IScreenActivator Activator { get; set; }
        bool IsActive { get; }
        event EventHandler Activated;
        event EventHandler Deactivated;
        void Activate();
        void Deactivate();
    }

    public interface IScreenActivator
    {
        void Activate();
        void Deactivate();
    }

    public interface IConductor : IScreen
    {
        IScreen ActiveScreen { get; }
        void ActivateScreen(IScreen screen);
        void DeactivateScreen(IScreen screen);
    }

    public interface IDialogScreen<T> : IScreen
    {
        T Result { get; }
    }
}
