/*
 * Hosts the error screen as a conductor of a single ErrorStateViewModel child and passes the
 * application state down to it. Each time a different state is assigned to CurrentState, a child
 * is resolved from the IoC container, given that state and activated in place of the previous one.
 * The progress bar is created once with the not-connected text. IsBusy and BusyMsg are notifying
 * properties that skip unchanged values.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

 

namespace BrabeZa.Client.Windows.X3
{
    public class ErrorViewModel : Conductor<ErrorStateViewModel>, IStateDriven, IStateDriven<ApplicationStatus, StatusParams>
    {
        private IState<ApplicationStatus, StatusParams> _currentState;
        private bool _isBusy;
        private string _busyMsg;

        public ErrorViewModel()
        {
            ProgressBar = new ProgressBarViewModel
            {
                DisplayName = LanguageHelper.ReadKey("error.not_connected.text")
            };
        }

        public ProgressBarViewModel ProgressBar { get; private set; }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy) return;
                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        public string BusyMsg
        {
            get => _busyMsg;
            set
            {
                if (value == _busyMsg) return;
                _busyMsg = value;
                NotifyOfPropertyChange(() => BusyMsg);
            }
        }

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                // An equal state returns early, so no child is resolved or activated. Assigning
                // null before any state has been set likewise does nothing.
                if (Equals(value, _currentState)) return;
                _currentState = value;
                NotifyOfPropertyChange(() => CurrentState);

                // The child receives the state before activation, so it already has it when
                // activated.
                var vm = IoC.Get<ErrorStateViewModel>();
                vm.CurrentState = value;
                this.ActivateItem(vm);
            }
        }
    }
}
