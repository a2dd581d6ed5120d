/*
 * Starts the system service. When launched by the service control manager it runs as a Windows
 * service, otherwise as a console process given the command-line arguments.
 */
using Microsoft.Extensions.Hosting.WindowsServices;

namespace BrabeZa.SystemService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            bool isWindowsService = WindowsServiceHelpers.IsWindowsService();
            var service = new SystemService();

            if (isWindowsService)
            {
                SystemService.Run(service);
            }
            else
            {
                service.RunAsConsole(args);
            }
        }
    }
}
