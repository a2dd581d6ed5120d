/*
 * Lets a screen open or close itself by forwarding to its conductor, so the conductor's rules
 * still apply: one active screen, and nothing happens while the conductor is inactive. Both
 * references must be non-null.
 */
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class ConductorScreenActivator : IScreenActivator
    {
        private readonly IScreen _screen;
        private readonly IConductor _parent;

        public ConductorScreenActivator(IScreen screen, IConductor parent)
        {
            _screen = screen ?? throw new ArgumentNullException(nameof(screen));
            _parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public void Activate()
        {
            _parent.ActivateScreen(_screen);
        }

        public void Deactivate()
        {
            _parent.DeactivateScreen(_screen);
        }
    }
}
