// Stand-in for the Windows Service Control Manager (ServiceController.GetDevices/GetServices) behind
// the installer's IServiceControllerFactory and IInstallUtilsService: the kernel drivers and the
// services of the shared HostState.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using BrabeZa.Client.Installer.Services;
using BrabeZa.Common.Shared.ServiceProcess;

namespace BrabeZa.InstallerHosts
{
    /// <summary>
    /// One driver (device service) or service of the host state.
    /// </summary>
    public class HostServiceController : IServiceController
    {
        private readonly bool _isDriver;

        public HostServiceController(string serviceName, bool isDriver)
        {
            ServiceName = serviceName;
            _isDriver = isDriver;
        }

        public string ServiceName { get; }

        /// <summary>
        /// A service missing from the host state reads as Stopped, and each read loads the state
        /// afresh; ServiceController instead throws InvalidOperationException for a missing service
        /// and caches Status until Refresh.
        /// </summary>
        public ServiceControllerStatus Status =>
            Enum.TryParse<ServiceControllerStatus>(ReadStatus(HostState.Load()), out var status) ? status : ServiceControllerStatus.Stopped;

        public void Stop()
        {
            // The stop takes effect at once, with no StopPending step and no stopping of dependent
            // services as ServiceController.Stop does.
            HostState.Update(state =>
            {
                if (ReadStatus(state) != nameof(ServiceControllerStatus.Running))
                {
                    throw new InvalidOperationException($"Cannot stop {ServiceName} service on computer '.'.");
                }
                if (_isDriver)
                {
                    state.Driver(ServiceName).State = nameof(ServiceControllerStatus.Stopped);
                }
                else
                {
                    state.Service(ServiceName).Status = nameof(ServiceControllerStatus.Stopped);
                }
                state.History.Add($"scm stop {ServiceName}");
                return 0;
            });
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (Status != status)
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new System.ServiceProcess.TimeoutException($"Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
        }

        private string ReadStatus(HostState state)
        {
            return _isDriver ? state.Driver(ServiceName)?.State : state.Service(ServiceName)?.Status;
        }
    }

    public class HostServiceControllerFactory : IServiceControllerFactory
    {
        public IEnumerable<IServiceController> GetDevices()
        {
            return HostState.Load().Drivers.Select(d => new HostServiceController(d.Name, true)).ToList();
        }
    }

    /// <summary>
    /// The client and build versions come from the installer's own InstallUtilsService; the services
    /// from the host state.
    /// </summary>
    public class HostInstallUtilsService : IInstallUtilsService
    {
        private readonly IInstallUtilsService _versions = new InstallUtilsService();

        public string ClientVersion => _versions.ClientVersion;

        public string BuildVersion => _versions.BuildVersion;

        public IEnumerable<IServiceController> GetDevices()
        {
            return new HostServiceControllerFactory().GetDevices();
        }

        public IEnumerable<IServiceController> GetWindowsServices()
        {
            return HostState.Load().Services.Select(s => new HostServiceController(s.Name, false)).ToList();
        }
    }
}
