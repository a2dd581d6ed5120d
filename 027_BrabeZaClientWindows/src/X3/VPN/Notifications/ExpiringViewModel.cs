/*
 * Holds a remaining time and its unit, and derives from them whether the notice should look like a
 * warning.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class ExpiringViewModel : Screen, IExpiringViewModel
    {
        private int _expirationTime;
        public int ExpirationTime
        {
            get { return _expirationTime; }
            // IsWarning depends on both inputs, so each setter also announces it when the stored
            // value changed.
            set { if (Set(ref _expirationTime, value)) NotifyOfPropertyChange(nameof(IsWarning)); }
        }
        
        private ExpirationTimeSlot _expirationTimeSlot;
        public ExpirationTimeSlot ExpirationTimeSlot
        {
            get { return _expirationTimeSlot; }
            set { if (Set(ref _expirationTimeSlot, value)) NotifyOfPropertyChange(nameof(IsWarning)); }
        }

        public bool IsWarning
        {
            get
            {
                // Only more than 3 Days counts as no warning. 5 Days gives false, 3 Days gives
                // true, and any other slot gives true.
                return !(ExpirationTimeSlot == ExpirationTimeSlot.Days && ExpirationTime > 3);
            }
        }
    }
}
