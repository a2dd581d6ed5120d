/*
 * Static status sets. All yields every ApplicationStatus value lazily, and Active is the fixed
 * array that ApplicationStatusHelper.IsActive checks against.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrabeZa.Client.Engine
{
    public static class ApplicationStatuses
    {
        public static readonly IEnumerable<ApplicationStatus> All =
            System.Enum.GetValues(typeof (ApplicationStatus)).Cast<ApplicationStatus>();
        /// <summary>
        /// None of the activation statuses listed in ApplicationStatusHelper.IsActivation appear
        /// here, so an activation status is never active.
        /// </summary>
        public static readonly IEnumerable<ApplicationStatus> Active = new[]
        {
            ApplicationStatus.NotConnected,
            ApplicationStatus.Connecting,
            ApplicationStatus.Connected,
            ApplicationStatus.Disconnecting,
            ApplicationStatus.Reconnecting,
            ApplicationStatus.ConnectionError,
            ApplicationStatus.NetworkError,
            ApplicationStatus.SpeedTesting,
            ApplicationStatus.InternalError
        };
    }
}
