using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace BrabeZa.Client.Installer.Services
{
    public interface IInstallUtilsService
    {
        IEnumerable<IServiceController> GetDevices();
    }

    public class InstallUtilsService : IInstallUtilsService
    {
        public IEnumerable<IServiceController> GetDevices()
        {
            // Select is lazy, so a new wrapper is made on every enumeration; callers should
            // materialize once and dispose each wrapper.
            return ServiceController.GetDevices().Select(x => new ServiceControllerWrapper(x));
        }
    }
}
