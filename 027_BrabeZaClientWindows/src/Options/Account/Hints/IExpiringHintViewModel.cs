/*
 * A Caliburn.Micro screen for a hint that holds a settable expiration time slot and a settable
 * numeric time value.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public interface IExpiringHintViewModel : IScreen
    {
        ExpirationTimeSlot TimeSlot { get; set; }
        int TimeValue { get; set; }
    }
}
