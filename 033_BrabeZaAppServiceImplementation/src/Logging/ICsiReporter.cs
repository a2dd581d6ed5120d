using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.Logging
{
    public interface ICsiReporter
    {
        /// <summary>
        ///     Get latest diagnostics from the app and its dependencies and upload it to our servers
        /// </summary>
        Task SendDiagnostics();
    }
}
