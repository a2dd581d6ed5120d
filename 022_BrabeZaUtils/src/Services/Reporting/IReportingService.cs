using System;
using System.Collections.Generic;

namespace BrabeZa.Utils.Services.Reporting
{
    /// <summary>
    /// Sends errors and events to the error-reporting service.
    /// </summary>
    public interface IReportingService
    {
        void ReportError(Exception error, IDictionary<string, string> tags = null);
        void ReportEvent(string eventName, IDictionary<string, string> tags = null);
    }
}
