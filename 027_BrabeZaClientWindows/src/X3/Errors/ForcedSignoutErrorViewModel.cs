/*
 * SignIn runs the transition that GetTransition() returns without a name for the assigned
 * CurrentState, so the host must set CurrentState before the user can sign in.
 */
using Caliburn.Micro;

using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class ForcedSignoutErrorViewModel : Screen, IForcedSignoutErrorViewModel, IStateDriven
    {
        public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }

        public void SignIn()
        {
            CurrentState.GetTransition().Execute();
        }
    }
}
