/*
 * Signs out through the client and, whenever the client reports NotActivated, resets a fixed set
 * of parameters to the build configuration's defaults and clears recent and favorite locations.
 * The constructor rejects a null client manager, client, logger, parameter service or location
 * manager, then subscribes to activation changes. Sign-out reports failure as false instead of
 * throwing.
 */
using System;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using BrabeZa.Common.Service;

namespace BrabeZa.AppService.Implementation.Vpn.Account
{
    public class VpnSignOutManager : IVpnSignOutManager
    {
        private readonly IWindowsClientAdapter _client;
        private readonly ILogger<VpnSignOutManager> _logger;
        private readonly IXcClientManager _clientManager;
        private readonly IParameterService _parameterService;
        private readonly IVpnLocationManager _vpnLocationManager;
        private readonly IBuildConfigurationHelper _configurationHelper;

        public VpnSignOutManager(
            IXcClientManager xcClientManager,
            ILogger<VpnSignOutManager> logger,
            IParameterService parameterService,
            IVpnLocationManager vpnLocationManager,
            IBuildConfigurationHelper configurationHelper)
        {
            // A null client returned by GetClient is reported as an ArgumentNullException for
            // xcClientManager.
            _client = xcClientManager?.GetClient() ?? throw new ArgumentNullException(nameof(xcClientManager));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clientManager = xcClientManager ?? throw new ArgumentNullException(nameof(xcClientManager));
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            _vpnLocationManager = vpnLocationManager ?? throw new ArgumentNullException(nameof(vpnLocationManager));
            // Stored as given. It is read only when user data is reset.
            _configurationHelper = configurationHelper;
            // From here on, every activation change reported by the client reaches the handler
            // below.
            _client.ActivationStateChanged += ClientActivationStateChanged;
        }

        /// <summary>
        /// Returns true once the client's sign-out completes. Any exception is logged and turned
        /// into false.
        /// </summary>
        public async Task<bool> SignOutAsync()
        {
            try
            {
                _logger.LogInformation("Attempting to sign out");
                await _client.SignOutAsync();
                return true;
            }
            catch (Exception e)
            {
                //This exception is caused by error from _client.SignOutAsync(), which is out of our control. 
                _logger.LogError(e, "Exception on trying to sign out");
            }
            return false;
        }

        /// <summary>
        /// Only NotActivated triggers a reset, and every NotActivated event repeats it. Other
        /// states are ignored.
        /// </summary>
        private void ClientActivationStateChanged(Xc.ActivationState state, Xc.Reason reason)
        {
            if (state == Xc.ActivationState.NotActivated)
            {
                _logger.LogInformation("State changed to NotActivated, resetting user data");
                ResetUserData();
            }
        }

        private void ResetUserData()
        {
            // A new Parameters built from the build configuration supplies the default values
            // copied below.
            var resetParams = new Parameters(_configurationHelper.BuildConfig);

            // Each Parameter carries exactly one field, so the fifteen settings are sent as
            // fifteen entries. Settings not listed keep their current values.
            _parameterService.SetParameters(new[]
            {
                new Parameter {EnableLogging = resetParams.EnableLogging},
                new Parameter {EnableSoldavel = resetParams.EnableSoldavel},
                new Parameter {LightwayCipher = resetParams.LightwayCipher},
                new Parameter {NetworkLockAllowLocal = resetParams.NetworkLockAllowLocal},
                new Parameter {NetworkLockEnabled = resetParams.NetworkLockEnabled},
                new Parameter {NetworkLockDisableIpv6 = resetParams.NetworkLockDisableIpv6},
                new Parameter {NotificationsConnectionStatus = resetParams.NotificationsConnectionStatus},
                new Parameter {UiAutoConnectOnLaunch = resetParams.UiAutoConnectOnLaunch},
                new Parameter {UiConnectedAppQuitAction = resetParams.UiConnectedAppQuitAction},
                new Parameter {UiConnectedLocationChangeAction = resetParams.UiConnectedLocationChangeAction},
                new Parameter {UiSplitTunnelEnabled = resetParams.UiSplitTunnelEnabled},
                new Parameter {UiHideWhenMinimizedAction = resetParams.UiHideWhenMinimizedAction},
                new Parameter {UiLaunchOnStartup = resetParams.UiLaunchOnStartup},
                new Parameter {UiStartMinimized = resetParams.UiStartMinimized},
                new Parameter {Protocol = resetParams.Protocol}
            });

            // Locations are cleared after the parameters are reset, so both run on every
            // NotActivated event.
            _vpnLocationManager.ClearRecentLocations();
            _vpnLocationManager.ClearFavoriteLocations();
        }
    }
}
