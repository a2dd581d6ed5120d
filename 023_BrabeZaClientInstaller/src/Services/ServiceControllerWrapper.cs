/*
 * Defines a small service-control contract and a pass-through class that forwards name, status,
 * stopping, waiting and disposal to one wrapped ServiceController, so code that depends on the
 * interface can be given any other implementation.
 */
using System;
using System.ServiceProcess;

namespace BrabeZa.Client.Installer.Services
{
    public interface IServiceController : IDisposable
    {
        string ServiceName { get; }
        ServiceControllerStatus Status { get; }
        void Stop();
        void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);
    }

    public class ServiceControllerWrapper : IServiceController
    {
        private readonly ServiceController _serviceController;

        public string ServiceName => _serviceController.ServiceName;
        public ServiceControllerStatus Status => _serviceController.Status;

        public ServiceControllerWrapper(ServiceController serviceController)
        {
            _serviceController = serviceController;
        }

        public void Stop()
        {
            // This sends the stop request and returns without waiting, so callers use
            // WaitForStatus to block until Stopped.
            _serviceController.Stop();
        }

        public void Dispose()
        {
            _serviceController.Dispose();
        }

        /// <summary>
        /// The framework throws a TimeoutException if the status is not reached in time.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            _serviceController.WaitForStatus(status, timeout);
        }
    }
}
