/*
 * Holds at most one active child screen. Activating a screen first deactivates the current one and
 * gives the new one an activator that points back here. Both calls are ignored while the conductor
 * itself is inactive.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class Conductor : Screen, IConductor
    {
        private IScreen _activeItem;

        public IScreen ActiveScreen { get => _activeItem; private set => Set(ref _activeItem, value); }

        public override void Deactivate()
        {
            // Done before base.Deactivate, while IsActive still lets DeactivateScreen act.
            DeactivateScreen(ActiveScreen);
            base.Deactivate();
        }

        public virtual void ActivateScreen(IScreen screen)
        {
            if (!IsActive || ActiveScreen == screen) return;

            if (ActiveScreen != null)
            {
                DeactivateScreen(ActiveScreen);
            }

            if (screen != null) screen.Activator = new ConductorScreenActivator(screen, this);

            // Set before screen.Activate, so a call back into ActivateScreen for the same screen
            // stops at the guard.
            ActiveScreen = screen;

            if (screen != null)
            {
                screen.Activate();
            }
        }

        public virtual void DeactivateScreen(IScreen screen)
        {
            if (!IsActive || ActiveScreen != screen) return;

            ActiveScreen = null;

            if (screen != null)
            {
                screen.Deactivate();
            }
        }
    }
}
