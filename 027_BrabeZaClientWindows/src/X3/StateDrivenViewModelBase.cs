/*
 * Base screen that stores the state the state machine assigns to it. Only when that state actually
 * changes does it refresh from it; by default this sets the display name to the state's title.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class StateDrivenViewModelBase : Screen, IStateDriven, IStateDriven<ApplicationStatus, IScreen>
    {
        private IState<ApplicationStatus, IScreen> _currentState;

        public IState<ApplicationStatus, IScreen> CurrentState
        {
            get { return _currentState; }

            set
            {
                if (!this.SetProperty(ref _currentState, value))
                {
                    return;
                }
            
                ActivateCurrentState();
            }
        }

        protected virtual void ActivateCurrentState()
        {
            DisplayName = CurrentState.Title;
        }
    }
}
