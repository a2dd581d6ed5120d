using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// The members of SubscriptionExpiredHintViewModel, as its callers use them.
    /// </summary>
    public interface ISubscriptionExpiredHintViewModel : IScreen
    {
    }
}
