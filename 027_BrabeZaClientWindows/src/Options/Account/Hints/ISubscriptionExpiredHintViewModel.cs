using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// The members of SubscriptionExpiredHintViewModel that its callers use through the container.
    /// </summary>
    public interface ISubscriptionExpiredHintViewModel : IScreen
    {
    }
}
