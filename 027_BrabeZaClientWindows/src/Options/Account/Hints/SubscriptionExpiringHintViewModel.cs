/*
 * Screen exposing the time slot and the number that the expiring-subscription hint displays, with
 * the same shape as the trial version. Its setters use SetProperty so that bound views can pick up
 * changes.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public class SubscriptionExpiringHintViewModel : Screen, ISubscriptionExpiringHintViewModel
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
