/*
 * Turns named network adapters off and on, fetching each one by name through the WMI service.
 * Every operation takes the same lock, so within one instance restarts, enables and disables never
 * overlap. The Tap and Dco methods pass fixed adapter names to Enable and Disable.
 * RestartBrabeZaTun is the only method that does nothing when the adapter is missing and that logs
 * errors instead of throwing them.
 */
using System;
using BrabeZa.Common.Management;
using BrabeZa.Common.Networking;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.Services;

public class DriverService : IDriverService
{
    public const string BrabeZaTunAdapterName = "BrabeZa TUN Driver";
    public const string TapAdapterName = "BrabeZa TAP Adapter";
    public const string DcoAdapterName = "OpenVPN Data Channel Offload for BrabeZa";

    private readonly IWmiService _wmiService;
    private readonly ILogger<DriverService> _logger;

    /// <summary>
    /// Every adapter action shares this lock, so a disable and an enable called from different
    /// threads cannot interleave.
    /// </summary>
    private readonly object _driverActionsLock = new();

    public DriverService(IWmiService wmiService, ILogger<DriverService> logger)
    {
        _wmiService = wmiService ?? throw new ArgumentNullException(nameof(wmiService));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void RestartBrabeZaTun()
    {
        // The lock is held across both steps, so no other caller can enable or disable anything
        // between the disable and the re-enable.
        lock (_driverActionsLock)
        {
            try
            {
                _logger.LogDebug("Loading driver adapter from WMI");
                using var driverAdapter = _wmiService.GetNetworkAdapter(BrabeZaTunAdapterName);

                // If WMI does not find the adapter, the restart does nothing and reports no error.
                if (driverAdapter != null)
                {
                    _logger.LogDebug("Disabling driver adapter");
                    driverAdapter.Disable();
                    _logger.LogDebug("Enabling driver adapter");
                    driverAdapter.Enable();
                    _logger.LogDebug("Finished restarting driver adapter");
                }
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so the caller cannot tell whether the
                // restart happened.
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
    /// Unlike RestartBrabeZaTun, errors from the lookup or from Disable reach the caller. The
    /// adapter object is disposed when the lock block ends.
    /// </summary>
    public void Disable(string adapterName)
    {
        lock (_driverActionsLock)
        {
            using var adapter = _wmiService.GetNetworkAdapter(adapterName);
            _logger.LogDebug($"Disabling driver adapter {adapterName}");
            adapter.Disable();
        }
    }

    public void Enable(string adapterName)
    {
        lock (_driverActionsLock)
        {
            using var adapter = _wmiService.GetNetworkAdapter(adapterName);
            _logger.LogDebug($"Enabling driver adapter {adapterName}");
            adapter.Enable();
        }
    }

    public void EnableDcoAdapter()
    {
        Enable(DcoAdapterName);
    }

    public void DisableDcoAdapter()
    {
        Disable(DcoAdapterName);
    }
}
