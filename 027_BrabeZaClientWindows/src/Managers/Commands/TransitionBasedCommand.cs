/*
 * Command that runs a state-machine transition and can execute only when the status matches and
 * the transition also reports that it can execute.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public class TransitionBasedCommand<TStatus> : StatusCommandBase<TStatus>
    {
        public IStateTransition<TStatus> Transition { get; }

        public TransitionBasedCommand(IStateTransition<TStatus> transition, TStatus status) : base(status)
        {
            Guard.NotNull(() => transition, transition);

            Transition = transition;
            Title = () => transition.Title;
            // DistinctUntilChanged means RaiseCanExecuteChangedSafe is called only when the
            // transition's availability actually flips, not on repeated equal values.
            Transition.CanExecute.DistinctUntilChanged().Subscribe(_ =>
            {
                RaiseCanExecuteChangedSafe();
            });
        }



        public override void Execute(object parameter)
        {
            Transition.Execute(parameter);
        }

        public override bool CanExecute(object parameter)
        {
            return base.CanExecute(parameter) && Transition.CanExecute.Value; 
        }

        public override void AdjustForStatus(TStatus applicationStatus)
        {
            base.AdjustForStatus(applicationStatus);
            // Visibility follows the status check, so a command for another status is hidden, not
            // just disabled.
            IsVisible = IsEnabled;
        }
    }
}
