/*
 * Extension predicates that sort an ApplicationStatus into groups by passing it to IsOneOf with a
 * fixed list of values. IsActive takes its list from ApplicationStatuses.Active. The connection
 * and activation groups are spelled out inline here. AllStatuses holds every enum value.
 */
using System.Collections.Generic;
using System.Linq;

using BrabeZa.Utils;

namespace BrabeZa.Client.Engine
{
    public static class ApplicationStatusHelper
    {
        public static bool IsActive(this ApplicationStatus status)
        {
            // A new array is built from ApplicationStatuses.Active on each call, so that list
            // alone decides which statuses count as active.
            return status.IsOneOf(ApplicationStatuses.Active.ToArray());
        }

        public static bool IsConnection(this ApplicationStatus status)
        {
            return status.IsOneOf(ApplicationStatus.Connecting,
                                    ApplicationStatus.Connected,
                                    ApplicationStatus.Reconnecting,
                                    ApplicationStatus.Disconnecting);
        }

        public static bool IsActivation(this ApplicationStatus status)
        {
            return status.IsOneOf(ApplicationStatus.NotActivated,
                                    ApplicationStatus.InternalError_NotActivated,
                                    ApplicationStatus.NetworkError_NotActivated,
                                    ApplicationStatus.ActivationError,
                                    ApplicationStatus.Activating,
                                    ApplicationStatus.Activated);
        }

        /// <summary>
        /// ToArray builds the list once at type initialization, unlike ApplicationStatuses.All,
        /// which reruns its Cast every time it is enumerated.
        /// </summary>
        public static readonly IEnumerable<ApplicationStatus> AllStatuses = System.Enum.GetValues(typeof(ApplicationStatus))
                                                                                      .Cast<ApplicationStatus>()
                                                                                      .ToArray();
    }
}
