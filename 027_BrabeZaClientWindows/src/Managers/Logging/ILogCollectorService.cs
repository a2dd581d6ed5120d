/*
 * Declares asynchronous log work: getting disk logs for a given file version, which returns a
 * bool, and writing a diagnostics log to a location.
 */
using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Managers.Logging
{
    public interface ILogCollectorService
    {
        Task<bool> GetDiskLogsAsync(string fileVersion);
        Task WriteDiagnosticsLogAsync(DiskLocation location);
    }
}
