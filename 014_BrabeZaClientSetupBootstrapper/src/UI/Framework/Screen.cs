/*
 * Screen that drives an optional activator, such as a window, through an active flag and announces
 * changes through events. Activate and Deactivate do nothing when the screen is already in the
 * requested state. Otherwise they call the activator first, then change IsActive, which raises
 * PropertyChanged, and then raise Activated or Deactivated.
 */
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class Screen : PropertyChangedBase, IScreen
    {
        private bool _isActive;

        public IScreenActivator Activator { get; set; }

        public bool IsActive
        {
            get => _isActive;
            set => Set(ref _isActive, value);
        }

        public event EventHandler Activated;
        public event EventHandler Deactivated;

        public virtual void Activate()
        {
            if (IsActive)
            {
                return;
            }

            // The activator is called before the flag changes, so its work runs before IsActive
            // observers and Activated handlers.
            Activator?.Activate();
            IsActive = true;
            Activated?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Deactivate()
        {
            if (!IsActive)
            {
                return;
            }
            
            Activator?.Deactivate();
            IsActive = false;
            Deactivated?.Invoke(this, EventArgs.Empty);
        }
    }
}
