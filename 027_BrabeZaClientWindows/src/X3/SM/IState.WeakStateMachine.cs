/*
 * Describes one registered state: its status, title, screen type, entry action and named
 * transitions, with GetTransition looking a transition up by its alias.
 */
using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface IState<TStatus, TScreenBase>
    {
         IStateTransition<TStatus> GetTransition(string alias);

        IDictionary<string, IStateTransition<TStatus>> AllTransitions { get; }

        Type ScreenType { get; set; }

        Action<TScreenBase> OnEnter { get; set; }

        TStatus Status { get; set; }

        string Title { get; set; }
    }
}
