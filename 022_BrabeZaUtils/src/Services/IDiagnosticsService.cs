/*
 * Abstracts starting an external process from a file name and an argument string.
 */
namespace BrabeZa.Utils.Services
{
    public interface IDiagnosticsService
    {
        void StartProcess(string fileName, string arguments);
    }
}
