/*
 * Shuts down the running WPF application through the current Application instance.
 */
using System.Windows;

namespace BrabeZa.Utils.Services
{
    public class ApplicationService : IApplicationService
    {
        public void ShutdownApplication()
        {
            Application.Current.Shutdown();
        }
    }
}
