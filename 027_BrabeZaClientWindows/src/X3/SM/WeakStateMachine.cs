/*
 * A state machine that maps each status to a registered state holding a screen type, entry actions
 * and named transitions to other statuses. Registration goes through FluentTransitionSetup, which
 * writes into the shared state table. Executing a transition starts its action as a task and
 * switches status at once. Switching asks ActivateScreen for a screen, gives the new state to the
 * previous and the next state-driven screens, then runs the entry actions. Errors are reported
 * through UnhandledException rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.SM
{
    public class WeakStateMachine<TStatus, TScreenBase>
        : IWeakStateMachine<TStatus, TScreenBase>
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(WeakStateMachine<TStatus, TScreenBase>));

        /// <summary>
        /// The last activated screen that implements IStateDriven, or null; it receives the next
        /// state before it is replaced.
        /// </summary>
        private IStateDriven<TStatus, TScreenBase> _currentState;

        public ITransitionsSetup<TScreen, TStatus, TScreenBase> RegisterStatus<TScreen>(TStatus status, string title = null)
                where TScreen : TScreenBase
        {
            // The title defaults to the status name. Registering the same status again replaces
            // the earlier state and all of its transitions.
            return new FluentTransitionSetup<TScreen>(this, status, title ?? status.ToString());
        }

        public Dictionary<TStatus, IState<TStatus, TScreenBase>> StateSpace
        {
            get { return stateSpace; }
        }

        protected TStatus CurrentStatus { get; set; }

        public IState<TStatus, TScreenBase> CurrentState
        {
            // Throws KeyNotFoundException if the current status was never registered.
            get { return stateSpace[CurrentStatus]; }
        }

        public void ExecuteTransition(IStateTransition<TStatus> transition, object sender)
        {
            try
            {
                Log.Info(h => h("ExecuteTransition: Executing transition {0}'{1}' to status {2} from screen {3}", transition, transition.Title, transition.To, sender));
                // Only transitions created by this class can be executed. Any other implementation
                // throws InvalidCastException here, and the catch below reports it through the
                // event.
                var theTransition = (StateTransition) transition;
                var to = theTransition.To;

                // The action is started as a task and not awaited, so HandleStatus below switches
                // screens without waiting for the action to finish.
                var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    Log.Debug(h => h("ExecuteTransition[Task]: Running Action..."));
                    theTransition.Action();
                    Log.Debug(h => h("ExecuteTransition[Task]: Action completed..."));
                });

                // Runs after the action ends, on the scheduler that is current at this call. Each
                // inner exception of a failed action is raised separately on the event.
                task.ContinueWith((t, _) =>
                {
                    Log.Debug(h => h("ExecuteTransition[ContinueWith]: Running continuation..."), t.Exception);
                    var exc = t.Exception;
                    if (exc != null)
                    {
                        foreach (var innerException in exc.InnerExceptions)
                        {
                            Log.Debug(h => h("ExecuteTransition[ContinueWith]: passing inner error to handler..."), t.Exception);
                            OnUnhandledException(innerException);
                        }
                    }
                    else if (t.Exception != null)
                    {
                        OnUnhandledException(t.Exception);
                    }
                }, System.Threading.Tasks.TaskScheduler.Current);

                HandleStatus(to);
            }
            catch (Exception e)
            {
                Log.Debug(h => h("ExecuteTransition: passing error to handler"), e);
                OnUnhandledException(e);
            }
        }

        /// <summary>
        /// Raised with IsTerminating set to false; subclasses can override this method to change
        /// how errors are reported.
        /// </summary>
        protected virtual void OnUnhandledException(Exception e)
        {
            UnhandledException(this, new UnhandledExceptionEventArgs(e, false));
        }

        private void HandleStatus(TStatus newStatus)
        {
            // The status must be registered; otherwise the indexer throws KeyNotFoundException
            // before CurrentStatus changes.
            var newStateSpace = (State) StateSpace[newStatus];

            // Set before ActivateScreen, so the hook and anything it triggers already see the new
            // CurrentState.
            CurrentStatus = newStatus;

            var screen = ActivateScreen(newStateSpace);

            var nextState = screen as IStateDriven<TStatus, TScreenBase>;

            if (_currentState != null)
            {
                // The previously shown state-driven screen is also told of the new state, even
                // though it is no longer the screen being shown.
                _currentState.CurrentState = newStateSpace;
            }

            if (nextState != null)
            {
                // If ActivateScreen returns the same instance as last time, that screen receives
                // the state twice, once through each branch.
                nextState.CurrentState = newStateSpace;
            }

            _currentState = nextState;

            newStateSpace.OnEnter(screen);
        }

        public void ActivateStatusExternally(TStatus newStatus)
        {
            Log.Info(h => h("ActivateStatusExternally: newStatus={0}", newStatus));
            // Execute.OnUIThread runs the switch on the UI thread. No transition action runs here,
            // and errors go to the event instead of the caller.
            Execute.OnUIThread(() =>
            {
                try
                {
                    HandleStatus(newStatus);
                }
                catch (Exception e)
                {
                    OnUnhandledException(e);
                }
            });
        }

        public event UnhandledExceptionEventHandler UnhandledException = (_, __) => { };

        private Dictionary<TStatus, IState<TStatus, TScreenBase>> stateSpace = new Dictionary<TStatus, IState<TStatus, TScreenBase>>();

        /// <summary>
        /// Must be replaced before any status is entered, because the default throws; inside
        /// ExecuteTransition that exception is reported through the event. Entry actions receive
        /// whatever screen this returns.
        /// </summary>
        public Func<IState<TStatus, TScreenBase>, TScreenBase> ActivateScreen { get; set; } = _ => { throw new ApplicationException("ActivateScreen not configured"); };

        /// <summary>
        /// Fluent builder for one status; each method returns this, so transitions and entry
        /// actions can be chained after RegisterStatus.
        /// </summary>
        public class FluentTransitionSetup<TScreen>
            : ITransitionsSetup<TScreen, TStatus, TScreenBase>
            where TScreen : TScreenBase
        {
            public WeakStateMachine<TStatus, TScreenBase> Owner { get; private set; }

            public FluentTransitionSetup(WeakStateMachine<TStatus, TScreenBase> owner, TStatus status, string title)
            {
                Owner = owner;
                State = new State
                {
                    ScreenType = typeof(TScreen),
                    Status = status,
                    Title = title,
                };
                // The state enters the owner's table as soon as the builder is created, before any
                // transition is added.
                owner.stateSpace[status] = State;
            }

            public State State { get; }

            IState<TStatus, TScreenBase> ITransitionsSetup<TScreen, TStatus, TScreenBase>.State
            {
                get { return State; }
            }

            public ITransitionsSetup<TScreen, TStatus, TScreenBase> AddTransition(string alias, string title, TStatus to, 
                Action transitionAction, IObservable<bool> canExecute = null)
            {
                // A null alias is stored under the empty string, which matches
                // GetTransition(null). Dictionary.Add throws ArgumentException if one state gets
                // the same alias twice, and a null action becomes a no-op.
                State.Transitions.Add(alias ?? string.Empty, new StateTransition(Owner, canExecute)
                {
                    Action = () => (transitionAction ?? (() => { }))(),
                    Title = title,
                    To = to,
                });

                return this;
            }

            public ITransitionsSetup<TScreen, TStatus, TScreenBase> AddLoopback(string alias, string title, Action transitionAction, IObservable<bool> canExecute = null)
            {
                // Targets the state's own status, so executing it enters the same status again and
                // reruns its entry actions.
                AddTransition(alias, title, State.Status, transitionAction, canExecute);
                return this;
            }

            public ITransitionsSetup<TScreen, TStatus, TScreenBase> OnEnter(Action<TScreen> enterAction)
            {
                AppendOnEnter(enterAction);
                return this;
            }

            private void AppendOnEnter(Action<TScreen> enterAction)
            {
                // Entry actions accumulate: the earlier action runs first, then the new one, so
                // two OnEnter calls run in the order they were registered.
                var old = State.OnEnter;
                if (old != null)
                {
                    State.OnEnter = (o) =>
                    {
                        old(o);
                        // The cast to TScreen throws InvalidCastException if ActivateScreen
                        // returned a screen of another type.
                        enterAction((TScreen)o);
                    };
                }
                else
                {
                    State.OnEnter = (o) => enterAction((TScreen)o);
                }
            }

            public ITransitionsSetup<TScreen, TStatus, TScreenBase> OnEnter(Action<TScreen, IState<TStatus, TScreenBase>> enterAction)
            {
                AppendOnEnter(o => enterAction(o, State));
                return this;
            }
        }

        public class State: IState<TStatus, TScreenBase>
        {
            public State()
            {
                // Starts as a no-op, so HandleStatus can call OnEnter on a state that has no entry
                // action.
                OnEnter = _ => { };
            }

            public Type ScreenType { get; set; }

            public IStateTransition<TStatus> GetTransition(string alias)
            {
                IStateTransition<TStatus> result;
                Transitions.TryGetValue(alias ?? string.Empty, out result);
                return result;
            }

            public IDictionary<string, IStateTransition<TStatus>> AllTransitions
            {
                get { return Transitions; }
            }

            private Dictionary<string, IStateTransition<TStatus>> transitions = new Dictionary<string, IStateTransition<TStatus>>();

            public Dictionary<string, IStateTransition<TStatus>> Transitions
            {
                get { return transitions; }
            }

            public Action<TScreenBase> OnEnter { get; set; }

            public TStatus Status { get; set; }

            public string Title { get; set; }

            public override string ToString()
            {
                return Status.ToString();
            }
        }

        private class StateTransition: IStateTransition<TStatus>
        {
            private readonly WeakStateMachine<TStatus, TScreenBase> _owner;

            public StateTransition(WeakStateMachine<TStatus, TScreenBase> owner, IObservable<bool> canExecute = null)
            {
                _owner = owner;
                // Starts as true, so a transition without a canExecute source can always run. A
                // supplied source pushes each of its values into this subject.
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
                // A disabled transition is ignored without any notice.
                if (!CanExecute.Value)
                {
                    return;
                }

                _owner.ExecuteTransition(this, sender);
            }

            public Action Action { get; set; }

            public override string ToString()
            {
                return Title;
            }
        }
    }
}
