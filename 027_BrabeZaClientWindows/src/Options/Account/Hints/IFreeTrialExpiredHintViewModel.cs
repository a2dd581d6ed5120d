using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// The members of FreeTrialExpiredHintViewModel that its callers use through the container.
    /// </summary>
    public interface IFreeTrialExpiredHintViewModel : IScreen
    {
    }
}
