/*
 * Gives callers Windows service control through a wrapper object instead of a raw
 * ServiceController. The factory builds a new ServiceController for the given name on every call
 * and wraps it. The wrapper forwards status, start, stop, wait and dispose straight to that
 * controller. Its members are virtual, so a subclass can replace any of these calls.
 */
using System;
using System.Runtime.Versioning;
using System.ServiceProcess;

namespace BrabeZa.SystemService.Implementation.SplitTunnel
{
    public class ServiceControllerFactory : IServiceControllerFactory
    {
        [SupportedOSPlatform("windows")]
        public ServiceControllerWrapper GetService(string serviceName)
        {
            // No instance is cached, so two calls with the same name give two independent
            // controllers, and each must be disposed.
            return new ServiceControllerWrapper(new ServiceController(serviceName));
        }
    }

    public class ServiceControllerWrapper
    {
        private readonly ServiceController _serviceController;

        public ServiceControllerWrapper(ServiceController serviceController)
        {
            _serviceController = serviceController;
        }

        [SupportedOSPlatform("windows")]
        public virtual ServiceControllerStatus Status => _serviceController.Status;

        [SupportedOSPlatform("windows")]
        public virtual void Start() => _serviceController.Start();

        [SupportedOSPlatform("windows")]
        public virtual void Stop() => _serviceController.Stop();

        [SupportedOSPlatform("windows")]
        public virtual void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout) => _serviceController.WaitForStatus(desiredStatus, timeout);

        /// <summary>
        /// The wrapper does not implement IDisposable, so a using statement won't release it and
        /// callers must call this explicitly.
        /// </summary>
        public virtual void Dispose() => _serviceController.Dispose();
    }
}
