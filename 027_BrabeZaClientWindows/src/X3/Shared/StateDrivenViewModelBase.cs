/*
 * Base screen for view models that the state machine updates: setting CurrentState raises change
 * notification and, only when SetProperty reports a change, calls ActivateCurrentState, which by
 * default copies the state's title into DisplayName.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Shared
{
    /// <summary>
    /// Base class for state driven ViewModels
    /// </summary>
    public class StateDrivenViewModelBase : Screen, IStateDriven
    {
        private IState<ApplicationStatus, StatusParams> _currentState;

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                if (!this.SetProperty(ref _currentState, value)) return;
                ActivateCurrentState();
            }
        }

        protected virtual void ActivateCurrentState()
        {
            DisplayName = CurrentState.Title;
        }
    }
}
