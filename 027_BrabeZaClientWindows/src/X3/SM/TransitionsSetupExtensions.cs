using System;

namespace BrabeZa.Client.Windows.X3.SM
{
    /// <summary>
    /// The call forms the shell and the screens use on the state machine: a transition named by
    /// label/nextStatus/action/id/conditionObservable, a loopback by id/title/perform, the state's
    /// default transition (the one with no alias) and running a transition with no sender.
    /// </summary>
    public static class TransitionsSetupExtensions
    {
        public static ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddTransition<TScreen, TStatus, TStatusParam, TScreenBase>(
            this ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> setup,
            TStatus nextStatus,
            string label = null,
            Action action = null,
            string id = null,
            IObservable<bool> conditionObservable = null)
            where TScreen : TScreenBase
        {
            return setup.AddTransition(id, label, nextStatus, action, conditionObservable);
        }

        public static ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddLoopback<TScreen, TStatus, TStatusParam, TScreenBase>(
            this ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> setup,
            string id,
            string title,
            Action perform,
            IObservable<bool> conditionObservable = null)
            where TScreen : TScreenBase
        {
            return setup.AddLoopback(id, title, perform, conditionObservable);
        }

        public static IStateTransition<TStatus> GetTransition<TStatus, TStatusParam>(this IState<TStatus, TStatusParam> state)
        {
            return state.GetTransition(null);
        }

        public static void Execute<TStatus>(this IStateTransition<TStatus> transition)
        {
            transition.Execute(null);
        }
    }
}
