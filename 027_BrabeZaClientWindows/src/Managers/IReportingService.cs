/*
 * Contract for sending exception reports and named events asynchronously to a reporting backend.
 */
using System;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers
{
    public interface IReportingService
    {
        Task ReportErrorAsync(Exception error);
        Task ReportEventAsync(string eventName);
    }
}
