/*
 * Fixed stand-alone state for simulation that carries a given status, a StatusParams built from a
 * change reason, and at most one transition. The shorter constructors fill in the missing parts:
 * either no transition, or Unknown for both status and reason.
 */
using BrabeZa.Client.Windows.X3.SM;
using System;
using System.Collections.Generic;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    public class StateStub : IState<ApplicationStatus, StatusParams>
    {
        private readonly IStateTransition<ApplicationStatus> _transition;

        public StateStub(ApplicationStatus status, ServiceStateChangeReason reason = ServiceStateChangeReason.Unknown)
            : this(status, reason, null)
        {
        }

        public StateStub(IStateTransition<ApplicationStatus> transition)
            : this(ApplicationStatus.Unknown, ServiceStateChangeReason.Unknown, transition)
        {
        }

        public StateStub(ApplicationStatus status, ServiceStateChangeReason reason, IStateTransition<ApplicationStatus> transition)
        {
            Status = status;
            StatusParams = new StatusParams(reason);
            _transition = transition;
        }

        public ApplicationStatus Status { get; }
        public StatusParams StatusParams { get; }
        /// <summary>
        /// Title, ScreenType and AllTransitions are never assigned, so they stay null.
        /// </summary>
        public string Title { get; }
        public Type ScreenType { get; }

        /// <summary>
        /// The alias is ignored. Every call returns the stored transition, or null when the stub
        /// was built without one.
        /// </summary>
        public IStateTransition<ApplicationStatus> GetTransition(string alias)
        {
            return _transition;
        }

        public IDictionary<string, IStateTransition<ApplicationStatus>> AllTransitions { get; }
    }
}
