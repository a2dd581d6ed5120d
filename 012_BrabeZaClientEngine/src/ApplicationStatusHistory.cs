/*
 * Pairs an ApplicationStatus with a DateTime; only the constructor assigns the two values.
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
