/*
 * Screen holding the time slot and the number that the expiring-trial hint displays. Each setter
 * goes through SetProperty so that bound views can pick up changes, the same shape as the
 * subscription version.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public class FreeTrialExpiringHintViewModel : Screen, IFreeTrialExpiringHintViewModel
    {
        private ExpirationTimeSlot _timeSlot;
        private int _timeValue;

        public ExpirationTimeSlot TimeSlot
        {
            get { return _timeSlot; }
            set { this.SetProperty(ref _timeSlot, value); }
        }

        public int TimeValue
        {      
            get { return _timeValue; }
            set { this.SetProperty(ref _timeValue, value); }
        }
    }
}
