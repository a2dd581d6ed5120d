using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// The members of FreeTrialExpiringHintViewModel, as its callers use them.
    /// </summary>
    public interface IFreeTrialExpiringHintViewModel : IExpiringHintViewModel
    {
        ExpirationTimeSlot TimeSlot { get; set; }
        int TimeValue { get; set; }
    }
}
