using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using BrabeZa.Client.Installer.Services;

namespace BrabeZa.Common.Shared.ServiceProcess
{
    /// <summary>
    /// The installed device (kernel driver) services, so the installers can stop a driver's service
    /// before replacing it.
    /// </summary>
    public interface IServiceControllerFactory
    {
        IEnumerable<IServiceController> GetDevices();
    }

    /// <summary>
    /// Wraps the Service Control Manager's device services. Each wrapper holds a handle; callers
    /// dispose every one they get.
    /// </summary>
    public class ServiceControllerFactory : IServiceControllerFactory
    {
        public IEnumerable<IServiceController> GetDevices()
        {
            return ServiceController.GetDevices().Select(x => new ServiceControllerWrapper(x)).ToList();
        }
    }
}
