/*
 * Fluent builder for one state. Each method returns the same setup type, so calls chain. It adds
 * transitions to other statuses, loopbacks, which take no target status, and actions to run on
 * enter. The built State can be read at the end.
 */
using System;
using System.Reactive.Subjects;
using Caliburn.Micro;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface ITransitionsSetup<out TScreen, TStatus, out TStatusParam, TScreenBase> where TScreen : TScreenBase
    {
        /// <summary>
        /// transitionAction and canExecute are optional and default to null, whereas AddLoopback
        /// requires its action.
        /// </summary>
        ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddTransition(string alias, string title, TStatus to,
            Action transitionAction = null, IObservable<bool> canExecute = null);

        ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddLoopback(string alias, string title, Action transitionAction,
            IObservable<bool> canExecute = null);

        /// <summary>
        /// There are two OnEnter forms: one receives only the screen, and the other also receives
        /// the state.
        /// </summary>
        ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> OnEnter(Action<TScreen> enterAction);
        ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> OnEnter(Action<TScreen, IState<TStatus, TStatusParam>> enterAction);

        IState<TStatus, TStatusParam> State { get; }
    }
}
