/*
 * Pairs a status with the time it was recorded; only the constructor assigns either property.
 */
using System;

namespace BrabeZa.Client.Engine
{
    public class ApplicationStatusHistory
    {
        public ApplicationStatusHistory(DateTime dateTime, ApplicationStatus status)
        {
            Time = dateTime;
            Status = status;
        }

        public DateTime Time { get; private set; }

        public ApplicationStatus Status { get; private set; }
    }
}
