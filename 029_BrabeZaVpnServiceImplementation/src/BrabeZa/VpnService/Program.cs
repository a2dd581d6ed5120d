using Microsoft.Extensions.Hosting.WindowsServices;

namespace BrabeZa.VpnService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            bool isWindowsService = WindowsServiceHelpers.IsWindowsService();
            var service = new VpnService();

            // Under the service control manager the host must go through ServiceBase.Run (reached
            // through the service's own type, whichever ServiceBase it derives from); from a console
            // the same service runs directly with the given arguments.
            if (isWindowsService)
            {
                VpnService.Run(service);
            }
            else
            {
                service.RunAsConsole(args);
            }
        }
    }
}
