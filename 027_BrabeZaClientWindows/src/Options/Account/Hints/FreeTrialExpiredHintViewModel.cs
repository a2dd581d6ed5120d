/*
 * Empty Caliburn.Micro screen backing the expired-trial hint, with no state.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public class FreeTrialExpiredHintViewModel : Screen, IFreeTrialExpiredHintViewModel
    {

    }
}
