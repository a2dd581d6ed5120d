/*
 * Static sets of ApplicationStatus values: All holds every enum member, and Active holds the fixed
 * set that IsActive tests against.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrabeZa.Client.Engine
{
    public static class ApplicationStatuses
    {
        /// <summary>
        /// Unlike AllStatuses, this sequence is not turned into an array, so each enumeration runs
        /// the lazy Cast again over the array that Enum.GetValues returned.
        /// </summary>
        public static readonly IEnumerable<ApplicationStatus> All = Enum.GetValues(typeof(ApplicationStatus)).Cast<ApplicationStatus>();

        /// <summary>
        /// Error and speed-test states are listed here beside the connection states, but none of
        /// the activation states from IsActivation are.
        /// </summary>
        public static readonly IEnumerable<ApplicationStatus> Active =
            new[]
            {
                ApplicationStatus.NotConnected,
                ApplicationStatus.Connecting,
                ApplicationStatus.Connected,
                ApplicationStatus.Disconnecting,
                ApplicationStatus.Reconnecting,
                ApplicationStatus.ConnectionError,
                ApplicationStatus.ConnectionSetupError,
                ApplicationStatus.NetworkError,
                ApplicationStatus.SpeedTesting,
                ApplicationStatus.InternalError,
                ApplicationStatus.ConnectionErrorDipServerOffline
            };
    }
}
