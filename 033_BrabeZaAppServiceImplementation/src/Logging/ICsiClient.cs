/*
 * Three-step report upload: BeginReport returns a report id string that AddReportContent and
 * FinishReport then take.
 */
using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.Logging
{
    public interface ICsiClient
    {
        Task<string> BeginReport(ReportMetadata param);

        Task<bool> AddReportContent(string reportId, string diagnosticsContent);

        Task<bool> FinishReport(string reportId);
    }
}
