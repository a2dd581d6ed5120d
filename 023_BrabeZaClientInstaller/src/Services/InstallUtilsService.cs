/*
 * Exposes the installer's version strings and the local machine's driver and non-driver service
 * lists behind an interface, turning each framework ServiceController into an IServiceController
 * wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace BrabeZa.Client.Installer.Services
{
    public interface IInstallUtilsService
    {
        string ClientVersion { get; }
        string BuildVersion { get; }
        IEnumerable<IServiceController> GetDevices();
        IEnumerable<IServiceController> GetWindowsServices();
    }

    public class InstallUtilsService : IInstallUtilsService
    {
        public string ClientVersion => InstallUtils.ClientVersion;

        public string BuildVersion => InstallUtils.BuildVersion;

        public IEnumerable<IServiceController> GetDevices()
        {
            // Select is lazy, so every enumeration builds fresh wrappers, which the caller owns
            // and must dispose.
            return ServiceController.GetDevices().Select(x => new ServiceControllerWrapper(x));
        }

        public IEnumerable<IServiceController> GetWindowsServices()
        {
            return ServiceController.GetServices().Select(x => new ServiceControllerWrapper(x));
        }
    }
}
