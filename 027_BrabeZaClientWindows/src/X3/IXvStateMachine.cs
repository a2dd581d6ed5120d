/*
 * Contract for the application's state machine over ApplicationStatus and Caliburn screens. It
 * covers registering statuses with their transitions, the table of registered states, switching
 * status from outside a transition, the screen-activation hook, and an event for errors raised
 * during transitions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public interface IXvStateMachine
        : IWeakStateMachine<ApplicationStatus, IScreen>
    {
        ITransitionsSetup<TScreen, ApplicationStatus, IScreen> RegisterStatus<TScreen>(ApplicationStatus status, string title = null) where TScreen : IScreen;

        Dictionary<ApplicationStatus, IState<ApplicationStatus, IScreen>> StateSpace { get; }

        void ActivateStatusExternally(ApplicationStatus newStatus);

        Func<IState<ApplicationStatus, IScreen>, IScreen> ActivateScreen { get; set; }

        event UnhandledExceptionEventHandler UnhandledException;
    }
}
