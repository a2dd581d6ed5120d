/*
 * Disables and re-enables network adapters found by name through the WMI service. One lock covers
 * every adapter action, so on one instance a restart's disable-then-enable pair can't interleave
 * with another enable or disable. Each adapter object is disposed when its using block ends,
 * including when a call throws. RestartBrabeZaTun handles its own failures, while the enable and
 * disable paths, including the TAP helpers that call them, pass failures to the caller.
 */
using System;
using BrabeZa.Common.Management;
using Microsoft.Extensions.Logging;
using BrabeZa.Common.Utility;

namespace BrabeZa.VpnService.Implementation.Services
{
    public class DriverService : IDriverService
    {
        public const string BrabeZaTunAdapterName = "BrabeZa TUN Driver";
        public const string TapAdapterName = "BrabeZa TAP Adapter";

        private readonly IWmiService _wmiService;
        private readonly ILogger<DriverService> _logger;
        /// <summary>
        /// Held by every adapter action on this instance. Other instances have their own lock
        /// object, so they are not serialised against this one.
        /// </summary>
        private readonly object _driverActionsLock = new object();

        public DriverService(
            IWmiService wmiService,
            ILogger<DriverService> logger)
        {
            _wmiService = wmiService ?? throw new ArgumentNullException(nameof(wmiService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Looks up the TUN adapter, then disables and enables it in that order, all under the
        /// lock. If the lookup returns null, nothing happens. Any exception from the lookup or
        /// either toggle is logged and not rethrown, so a caller can't tell whether the restart
        /// took place.
        /// </summary>
        public void RestartBrabeZaTun()
        {
            lock (_driverActionsLock)
            {
                try
                {
                    _logger.LogDebug("Loading driver adapter from WMI");
                    using (var adapter = _wmiService.GetNetworkAdapter(BrabeZaTunAdapterName))
                    {
                        if (adapter != null)
                        {
                            _logger.LogDebug("Disabling driver adapter");
                            adapter.Disable();
                            _logger.LogDebug("Enabling driver adapter");
                            adapter.Enable();
                            _logger.LogDebug("Finished restarting driver adapter");
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error restarting driver adapter");
                }
            }
        }

        public void EnableTapAdapter()
        {
            Enable(TapAdapterName);
        }

        public void DisableTapAdapter()
        {
            Disable(TapAdapterName);
        }

        /// <summary>
        /// Unlike RestartBrabeZaTun, this has no null check or catch, so a missing adapter or a WMI
        /// error reaches the caller.
        /// </summary>
        public void Disable(string adapterName)
        {
            lock (_driverActionsLock)
            {
                using (var adapter = _wmiService.GetNetworkAdapter(adapterName))
                {
                    _logger.LogDebug("Disabling driver adapter " + adapterName);
                    adapter.Disable();
                }
            }
        }

        /// <summary>
        /// Like Disable, this has no null check and no catch, so a missing adapter or a WMI failure
        /// reaches the caller. The lock is released when the exception leaves the block.
        /// </summary>
        public void Enable(string adapterName)
        {
            lock (_driverActionsLock)
            {
                using (var adapter = _wmiService.GetNetworkAdapter(adapterName))
                {
                    _logger.LogDebug("Enabling driver adapter " + adapterName);
                    adapter.Enable();
                }
            }
        }
    }
}
