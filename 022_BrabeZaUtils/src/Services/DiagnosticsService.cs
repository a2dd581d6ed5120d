/*
 * Starts an external process from a file name and argument string, exposing Process.Start through
 * IDiagnosticsService.
 */
using System.Diagnostics;

namespace BrabeZa.Utils.Services
{
    public class DiagnosticsService : IDiagnosticsService
    {
        public void StartProcess(string fileName, string arguments)
        {
            Process.Start(fileName, arguments);
        }
    }
}
