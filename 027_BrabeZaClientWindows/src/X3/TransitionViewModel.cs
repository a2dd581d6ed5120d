/*
 * Represents one named transition of the current state as a bindable button. Key names the
 * transition, and assigning a different CurrentState looks it up and derives ButtonText and
 * ButtonVisible. The Button coroutine then executes the transition against ExecutionTarget. Key
 * has to be set before CurrentState, because changing Key alone does not repeat the lookup.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class TransitionViewModel : PropertyChangedBase, IStateDriven
    {
        public virtual IScreen ExecutionTarget { get; set; }

        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                if (value == _buttonText) return;
                _buttonText = value;
                NotifyOfPropertyChange(() => ButtonText);
            }
        }

        private bool _buttonVisible;
        public bool ButtonVisible
        {
            get { return _buttonVisible; }
            set
            {
                if (value.Equals(_buttonVisible))
                    return;
                _buttonVisible = value;
                NotifyOfPropertyChange(() => ButtonVisible);
            }
        }

        private IStateTransition<ApplicationStatus> _transition;
        public IStateTransition<ApplicationStatus> Transition
        {
            get { return _transition; }
            set
            {
                if (Equals(value, _transition)) return;
                _transition = value;
                NotifyOfPropertyChange(() => Transition);
            }
        }

        public IEnumerable<IResult> Button()
        {
            // This runs as a Caliburn.Micro coroutine step, so the transition executes when the
            // result is run rather than when Button is called.
            yield return new DelegateResult(ExecuteTransition);
        }

        protected void ExecuteTransition()
        {
            Transition.Execute(ExecutionTarget);
        }

        private IState<ApplicationStatus, IScreen> _currentState;
        public IState<ApplicationStatus, IScreen> CurrentState
        {
            get { return _currentState; }
            set
            {
                // Assigning the same state again returns here, so its transition is not looked up
                // a second time.
                if (Equals(value, _currentState)) return;
                _currentState = value;
                NotifyOfPropertyChange(() => CurrentState);
                ActivateCurrentState();
            }
        }

        private void ActivateCurrentState()
        {
            Transition = CurrentState.GetTransition(Key);
            // A state that has no transition for Key hides the button and clears its text.
            ButtonText = Transition != null ? Transition.Title : null;
            ButtonVisible = Transition != null;
        }

        private string _key;
        public string Key
        {
            get { return _key; }
            set
            {
                if (value == _key) return;
                _key = value;
                NotifyOfPropertyChange(() => Key);
            }
        }
    }
}
