/*
 * One state of the screen state machine: its status value, its parameters, a title, the screen
 * type to show, and transitions looked up by alias.
 */
using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface IState<TStatus, out TStatusParam>
    {
        TStatus Status { get; }

        TStatusParam StatusParams { get; }

        string Title { get; }

        Type ScreenType { get; }

        IStateTransition<TStatus> GetTransition(string alias);

        IDictionary<string, IStateTransition<TStatus>> AllTransitions { get; }
    }
}
