/*
 * Extension predicates that sort an ApplicationStatus value into groups: active, connection
 * lifecycle and activation. Each predicate calls IsOneOf with a fixed set of values. IsActive
 * takes its set from ApplicationStatuses.Active, and the other two list their values inline.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Linq;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Engine
{
    public static class ApplicationStatusHelper
    {
        /// <summary>
        /// ToArray builds the list of enum values once, so enumerating it later does not run
        /// Enum.GetValues or Cast again.
        /// </summary>
        public static readonly IEnumerable<ApplicationStatus> AllStatuses = Enum.GetValues(typeof(ApplicationStatus)).Cast<ApplicationStatus>().ToArray();
        
        public static bool IsActive(this ApplicationStatus status)
        {
            // ToArray copies the Active sequence into a new array on every call, because IsOneOf
            // is given an array.
            return status.IsOneOf(ApplicationStatuses.Active.ToArray());
        }

        public static bool IsConnection(this ApplicationStatus status)
        {
            // This set has only the four transition and connected states. NotConnected and the
            // error states are in Active but are not connection states here.
            return status.IsOneOf(ApplicationStatus.Connecting, ApplicationStatus.Connected, ApplicationStatus.Reconnecting, ApplicationStatus.Disconnecting);
        }

        public static bool IsActivation(this ApplicationStatus status)
        {
            return status.IsOneOf(
                ApplicationStatus.NotActivated,
                ApplicationStatus.InternalError_NotActivated,
                ApplicationStatus.NetworkError_NotActivated,
                ApplicationStatus.ActivationError,
                ApplicationStatus.Activating,
                ApplicationStatus.Activated);
        }
    }
}
