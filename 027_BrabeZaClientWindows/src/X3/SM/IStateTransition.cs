/*
 * A titled move to status To, with a BehaviorSubject holding whether the transition can run now.
 */
using System.Reactive.Subjects;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface IStateTransition<out TStatus>
    {
        TStatus To { get; }
        string Title { get; }
        BehaviorSubject<bool> CanExecute { get; }

        void Execute(object sender);
    }
}
