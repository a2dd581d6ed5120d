/*
 * Fluent contract for configuring a state: transitions to a target status, loopbacks and entry
 * callbacks, each returning a setup so calls chain; State exposes the configured state.
 */
using System;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface ITransitionsSetup<out TScreen, TStatus, TScreenBase> where TScreen : TScreenBase
    {
        ITransitionsSetup<TScreen, TStatus, TScreenBase> AddTransition(string alias, string title, TStatus to,
            Action transitionAction = null, IObservable<bool> canExecute = null);

        /// <summary>
        /// Unlike AddTransition, no target status is given and the action has no default.
        /// </summary>
        ITransitionsSetup<TScreen, TStatus, TScreenBase> AddLoopback(string alias, string title, Action transitionAction,
            IObservable<bool> canExecute = null);

        ITransitionsSetup<TScreen, TStatus, TScreenBase> OnEnter(Action<TScreen> enterAction);

        ITransitionsSetup<TScreen, TStatus, TScreenBase> OnEnter(Action<TScreen, IState<TStatus, TScreenBase>> enterAction);

        IState<TStatus, TScreenBase> State { get; }
    }
}
