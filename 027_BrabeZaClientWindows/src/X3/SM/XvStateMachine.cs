/*
 * A generic state machine that maps each status value to a registered state holding a screen type,
 * title, named transitions and an enter callback, and activates screens when the status changes.
 * Setup goes through RegisterStatus, whose fluent builder stores the state in the shared
 * dictionary at once and then appends transitions and enter actions. At runtime a transition's
 * Execute checks its CanExecute flag, then ExecuteTransition starts the transition's Action as a
 * task and, without waiting for it, switches to the target status; ActivateStatusExternally does
 * the same switch on the UI thread. Switching stores the parameters, sets the current status, asks
 * ActivateScreen for a screen, pushes the new state to the previous and new state-driven screens,
 * and runs the enter callback. Errors from actions or switching are raised through the
 * UnhandledException event instead of escaping these methods.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.SM
{
    /// <summary>
    /// Holds transition alias strings, which are the keys of a state's Transitions dictionary.
    /// </summary>
    class Transitions
    {
        public const string Reconnect = "Reconnect";
    }

    /// <summary>
    /// Carries the reason for a service state change; XvStateMachine uses it as TStatusParam, so it
    /// is what HandleStatus stores on the entered state.
    /// </summary>
    public class StatusParams
    {
        public ServiceStateChangeReason Reason { get; }

        public StatusParams(ServiceStateChangeReason reason)
        {
            Reason = reason;
        }
    }

    /// <summary>
    /// TScreenBase is the common type that ActivateScreen returns and OnEnter callbacks receive;
    /// every registered screen type must derive from it.
    /// </summary>
    public class WeakStateMachine<TStatus, TStatusParam, TScreenBase> : IWeakStateMachine<TStatus, TStatusParam>
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(WeakStateMachine<TStatus, TStatusParam, TScreenBase>));

        /// <summary>
        /// The title defaults to the status's ToString, so an enum value Foo gets title "Foo";
        /// registering the same status again replaces the earlier state, because the builder
        /// assigns by key.
        /// </summary>
        public ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> RegisterStatus<TScreen>(
            TStatus status, string title = null) where TScreen : TScreenBase
        {
            return new FluentTransitionSetup<TScreen>(this, status, title ?? status.ToString());
        }

        private Dictionary<TStatus, IState<TStatus, TStatusParam>> stateSpace = new Dictionary<TStatus, IState<TStatus, TStatusParam>>();

        /// <summary>
        /// Must be assigned before any status is entered, since the default throws; HandleStatus
        /// uses it to turn a state into the screen instance to show.
        /// </summary>
        public Func<IState<TStatus, TStatusParam>, TScreenBase> ActivateScreen { get; set; } =
            _ => throw new ApplicationException("ActivateScreen not configured");

        /// <summary>
        /// Starts with an empty handler so raising it needs no null check; the event args always
        /// report isTerminating as false.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException = (_, __) => { };

        public Dictionary<TStatus, IState<TStatus, TStatusParam>> StateSpace => stateSpace;

        /// <summary>
        /// Starts at default(TStatus); CurrentState throws KeyNotFoundException while that status
        /// is not registered.
        /// </summary>
        protected TStatus CurrentStatus { get; set; }
        public IState<TStatus, TStatusParam> CurrentState => StateSpace[CurrentStatus];

        public void ExecuteTransition(IStateTransition<TStatus> transition, object sender)
        {
            try
            {
                Log.Info(h => h("ExecuteTransition: Executing transition {0}'{1}' to status {2} from screen {3}",
                    transition, transition.Title, transition.To, sender));
                // The cast only accepts transitions made by AddTransition; any other
                // implementation throws InvalidCastException, which the catch below reports.
                var theTransition = (StateTransition)transition;
                var newStatus = theTransition.To;

                // The task is not awaited: HandleStatus below runs right away, so the new screen
                // may be entered before the Action finishes, and Action faults surface later
                // through the continuation.
                Task
                    .Factory
                    .StartNew(() =>
                    {
                        Log.Debug(h => h($"ExecuteTransition[Task]: Running Action {theTransition.Title}..."));
                        theTransition.Action();
                        Log.Debug(h => h($"ExecuteTransition[Task]: Action completed {theTransition.Title}..."));
                    })
                    .ContinueWith((t, _) =>
                    {
                        Log.Debug(h => h("ExecuteTransition[ContinueWith]: Running continuation..."), t.Exception);
                        // Each inner exception of the faulted task is raised as its own
                        // UnhandledException event.
                        if (t.Exception != null)
                        {
                            foreach (var inner in t.Exception.InnerExceptions)
                            {
                                Log.Debug(h => h($"ExecuteTransition[ContinueWith]: passing inner error to handler..."), t.Exception);
                                OnUnhandledException(inner);
                            }
                        }
                    }, TaskScheduler.Current);

                // No parameter is passed, so a transition resets the target state's StatusParams
                // to default.
                HandleStatus(newStatus);
            }
            catch (Exception e)
            {
                Log.Debug(h => h($"ExecuteTransition: passing error to handler"), e);
                OnUnhandledException(e);
            }
        }

        protected virtual void OnUnhandledException(Exception e)
        {
            UnhandledException(this, new UnhandledExceptionEventArgs(e, isTerminating: false));
        }

        private void HandleStatus(TStatus newStatus, TStatusParam param = default(TStatusParam))
        {
            // Throws KeyNotFoundException for an unregistered status; the cast needs a State built
            // by FluentTransitionSetup.
            var state = (State) StateSpace[newStatus];
            if (state != null) state.StatusParams = param;
            CurrentStatus = newStatus;
            var screen = ActivateScreen.Invoke(state);
            var sDriven = screen as IStateDriven<TStatus, TStatusParam>;
            // The previously tracked screen gets the new state first; a different new screen is
            // then updated too, so an instance returned again is set only once, and the new screen
            // becomes the tracked one even when it is null.
            if (_currentState != null) _currentState.CurrentState = state;
            if (sDriven != null && sDriven != _currentState) sDriven.CurrentState = state;
            _currentState = sDriven;
            // Enter callbacks run last, after the screens already hold the new state.
            state.OnEnter(screen);
        }

        /// <summary>
        /// Unlike a transition, this runs no Action and hands param to the entered state;
        /// Caliburn.Micro's Execute.OnUIThread marshals the switch to the UI thread.
        /// </summary>
        public void ActivateStatusExternally(TStatus newStatus, TStatusParam param = default(TStatusParam))
        {
            Log.Info(h => h("ActivateStatusExternally: newStatus={0}", newStatus));
            Execute.OnUIThread(() =>
            {
                try
                {
                    HandleStatus(newStatus, param);
                }
                catch (Exception e)
                {
                    OnUnhandledException(e);
                }
            });
        }

        /// <summary>
        /// Each builder wraps one new State, and every method returns the same builder so calls can
        /// be chained.
        /// </summary>
        public class FluentTransitionSetup<TScreen> : ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> where TScreen : TScreenBase
        {
            public WeakStateMachine<TStatus, TStatusParam, TScreenBase> Owner { get; private set; }

            public FluentTransitionSetup(WeakStateMachine<TStatus, TStatusParam, TScreenBase> owner, 
                TStatus status, string title)
            {
                Owner = owner;
                State = new State() {ScreenType = typeof(TScreen), Status = status, Title = title};
                owner.stateSpace[status] = State;
            }

            public State State { get; }
            IState<TStatus, TStatusParam> ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase>.State => State;

            public ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddTransition(string alias,
                string title, TStatus to, Action transitionAction, IObservable<bool> canExecute = null)
            {
                // Aliases are dictionary keys with null mapped to the empty string, so a duplicate
                // alias on one state makes Dictionary.Add throw ArgumentException; a null action
                // becomes a no-op.
                State.Transitions.Add(alias ?? String.Empty, new StateTransition(Owner, canExecute)
                {
                    Action = (transitionAction ?? (() => { })),
                    Title = title,
                    To = to
                });

                return this;
            }

            /// <summary>
            /// Targets this state's own status, so executing it runs the action and enters the same
            /// state again.
            /// </summary>
            public ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> AddLoopback(string alias,
                string title, Action transitionAction, IObservable<bool> canExecute = null)
            {
                AddTransition(alias, title, State.Status, transitionAction, canExecute);
                return this;
            }

            public ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> OnEnter(Action<TScreen> enterAction)
            {
                this.AppendOnEnter(enterAction);
                return this;
            }

            /// <summary>
            /// Composes callbacks so earlier ones run first; each casts the screen to TScreen, so a
            /// screen of another type from ActivateScreen throws InvalidCastException.
            /// </summary>
            private void AppendOnEnter(Action<TScreen> enterAction)
            {
                var prev = State.OnEnter;
                if (prev != null)
                    State.OnEnter = o =>
                    {
                        prev(o);
                        enterAction((TScreen)o);
                    };
                else //It's the first one
                    State.OnEnter = o => enterAction((TScreen)o);
            }

            public ITransitionsSetup<TScreen, TStatus, TStatusParam, TScreenBase> OnEnter(
                Action<TScreen, IState<TStatus, TStatusParam>> enterAction)
            {
                // Same chaining, but the callback also receives this builder's State.
                AppendOnEnter(o => enterAction(o, State));
                return this;
            }
        }

        public class State : IState<TStatus, TStatusParam>
        {
            private Dictionary<string, IStateTransition<TStatus>> transitions = new Dictionary<string, IStateTransition<TStatus>>();

            public State()
            {
                // A no-op start, so AppendOnEnter composes onto it instead of replacing it.
                OnEnter = _ => { };
            }

            public Type ScreenType { get; set; }

            public IStateTransition<TStatus> GetTransition(string alias)
            {
                IStateTransition<TStatus> t;
                // A missing alias yields null, and a null alias looks up the empty-string key that
                // AddTransition stores it under.
                Transitions.TryGetValue(alias ?? string.Empty, out t);
                return t;
            }

            public IDictionary<string, IStateTransition<TStatus>> AllTransitions => Transitions;

            public Dictionary<string, IStateTransition<TStatus>> Transitions => transitions;
            public Action<TScreenBase> OnEnter { get; set; }
            public TStatus Status { get; set; }
            public TStatusParam StatusParams { get; set; }
            public string Title { get; set; }
            public ServiceStateChangeReason Reason { get; set; }

            public override string ToString()
            {
                return Status.ToString();
            }
        }

        private class StateTransition : IStateTransition<TStatus>
        {
            private readonly WeakStateMachine<TStatus, TStatusParam, TScreenBase> _owner;

            public StateTransition(WeakStateMachine<TStatus, TStatusParam, TScreenBase> owner,
                IObservable<bool> canExecute = null)
            {
                _owner = owner;
                // Starts enabled; when canExecute is given, its values are pushed into the
                // subject, so Value holds the latest one.
                CanExecute = new System.Reactive.Subjects.BehaviorSubject<bool>(true);
                if (canExecute != null)
                {
                    canExecute.Subscribe(CanExecute);
                }
            }

            public TStatus To { get; set; }

            public string Title { get; set; }

            public System.Reactive.Subjects.BehaviorSubject<bool> CanExecute { get; }

            public void Execute(object sender)
            {
                // Does nothing while CanExecute is false.
                if (CanExecute.Value)
                    _owner.ExecuteTransition(this, sender);
            }

            public Action Action { get; set; }

            public override string ToString()
            {
                return Title;
            }
        }

        /// <summary>
        /// Holds the currently activated screen which is ActivateScreen(this.CurrentState)
        /// </summary>
        private IStateDriven<TStatus, TStatusParam> _currentState;
    }

    /// <summary>
    /// Closes the generic machine over ApplicationStatus, StatusParams and Caliburn.Micro's
    /// IScreen.
    /// </summary>
    public class XvStateMachine : WeakStateMachine<ApplicationStatus, StatusParams, IScreen>, IXvStateMachine
    {
    }
}
