/*
 * Application state machine over ApplicationStatus and StatusParams. RegisterStatus starts a
 * transitions setup for a status and its screen type, and StateSpace maps each registered status
 * to its state. ActivateScreen is a settable hook that turns a state into a screen.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.Shared;
using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface IXvStateMachine : IWeakStateMachine<ApplicationStatus, StatusParams>
    {
        ITransitionsSetup<TScreen, ApplicationStatus, StatusParams, IScreen> RegisterStatus<TScreen>(ApplicationStatus status, string title = null)
            where TScreen : IScreen;

        Dictionary<ApplicationStatus, IState<ApplicationStatus, StatusParams>> StateSpace { get; }

        /// <summary>
        /// Sets a new status directly rather than through a named transition; param is optional and
        /// defaults to null.
        /// </summary>
        void ActivateStatusExternally(ApplicationStatus newStatus, StatusParams param = null);

        Func<IState<ApplicationStatus, StatusParams>, IScreen> ActivateScreen { get; set; }

        /// <summary>
        /// Raised with the standard UnhandledExceptionEventHandler signature for exceptions the
        /// machine reports.
        /// </summary>
        event UnhandledExceptionEventHandler UnhandledException;
    }
}
