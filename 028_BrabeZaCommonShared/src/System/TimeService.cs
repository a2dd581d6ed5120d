/*
 * Exposes the system clock through ITimeService; each property read returns the current UTC or
 * local time.
 */
using System;

namespace BrabeZa.Common.Shared.System {
    public interface ITimeService {
        DateTime UtcNow { get; }
        DateTime Now { get; }
    }

    public class TimeService : ITimeService {
        public DateTime UtcNow => DateTime.UtcNow;
        public DateTime Now => DateTime.Now;
    }
}
