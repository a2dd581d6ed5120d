/*
 * Starts, stops and checks the Windows service brabezasplittunnel through a wrapper obtained from
 * a factory. The wrapper lives in one field: StartSplitTunnelService fills it, IsServiceRunning
 * reads it, and StopSplitTunnelService and Dispose release and clear it. Start and stop wait up to
 * five seconds for the target status. Failures are logged, not thrown.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Runtime.Versioning;
using System.ServiceProcess;

namespace BrabeZa.SystemService.Implementation.SplitTunnel
{
    public class SplitTunnelServiceController : ISplitTunnelServiceController, IDisposable
    {
        /// <summary>
        /// Upper bound for each WaitForStatus call, for both Running and Stopped.
        /// </summary>
        public static readonly TimeSpan ServiceStatusTimeout = TimeSpan.FromSeconds(5);

        private readonly IServiceControllerFactory _controllerFactory;
        private readonly ILogger<SplitTunnelServiceController> _logger;
        /// <summary>
        /// Null until a start gets a wrapper, and set back to null after a failed start, a stop or
        /// disposal.
        /// </summary>
        private ServiceControllerWrapper _splitTunnelService;

        public SplitTunnelServiceController(
            IServiceControllerFactory controllerFactory,
            ILogger<SplitTunnelServiceController> logger)
        {
            _controllerFactory = controllerFactory;
            _logger = logger;
        }

        [SupportedOSPlatform("windows")]
        public bool StartSplitTunnelService()
        {
            // This checks only the wrapper this object holds, so a second start while the first is
            // running returns false and leaves the service alone.
            if (IsServiceRunning()) {
                _logger.LogWarning("Split tunneling service is already running");
                return false;
            }

            try {
                _splitTunnelService = _controllerFactory.GetService("brabezasplittunnel");
                // Start is skipped if the service already runs, and the wait below confirms
                // Running either way.
                if (_splitTunnelService.Status != ServiceControllerStatus.Running) {
                    _splitTunnelService.Start();
                }

                // Any exception from fetching, starting or waiting goes to the catch below, so
                // callers only ever see false.
                _splitTunnelService.WaitForStatus(ServiceControllerStatus.Running, ServiceStatusTimeout);
                return true;
            }
            catch (Exception e) {
                _logger.LogWarning(e, "Failed to start split tunneling service");
                // A wrapper left in the field is stopped best-effort, released and cleared, so
                // IsServiceRunning then reports false.
                if (_splitTunnelService != null) {
                    try {
                        _splitTunnelService.Stop();
                    }
                    catch (Exception stopException) {
                        _logger.LogWarning(stopException, "Could not stop split tunneling service after failed start");
                    }
                    _splitTunnelService.Dispose();
                    _splitTunnelService = null;
                }
            }
            return false;
        }

        [SupportedOSPlatform("windows")]
        public void StopSplitTunnelService()
        {
            // With no wrapper held, stop does nothing, even if the service was started elsewhere.
            if (!IsServiceRunning()) {
                _logger.LogWarning("Split tunnel service is already stopped");
                return;
            }

            try {
                _splitTunnelService.Stop();
                _splitTunnelService.WaitForStatus(ServiceControllerStatus.Stopped, ServiceStatusTimeout);
            }
            catch (Exception e) {
                _logger.LogWarning(e,"Error stopping split tunnel service");
            }
            // Releases and clears the wrapper even if stopping failed, so a later start fetches a
            // new one.
            Dispose(true);
        }

        [SupportedOSPlatform("windows")]
        public bool IsServiceRunning()
        {
            return _splitTunnelService != null && _splitTunnelService.Status == ServiceControllerStatus.Running;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wrapper is released, and when disposing is false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                _splitTunnelService?.Dispose();
                _splitTunnelService = null;
            }
        }
    }
}
