/*
 * Signs the user out through the Windows client and clears local user data whenever the client
 * reports the NotActivated state. The constructor subscribes to ActivationStateChanged, so the
 * reset runs from that event rather than inside SignOutAsync. The reset clears parameters, recent
 * and favorite locations, resets the SDK and deletes the files in the Data area's TokenLib folder.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Account
{
	public class VpnSignOutManager : IVpnSignOutManager
	{
		private readonly IWindowsClientAdapter _client;
		private readonly ILogger<VpnSignOutManager> _logger;
		private readonly IParameterService _parameterService;
		private readonly IVpnLocationManager _vpnLocationManager;
		private readonly IDiskIOService _diskIoService;

		private readonly INorvalinSdk _kapeSdk;

		public VpnSignOutManager(
			IXcClientManager xcClientManager,
			ILogger<VpnSignOutManager> logger,
			IParameterService parameterService,
			IVpnLocationManager vpnLocationManager,
			IDiskIOService diskIoService,
			INorvalinSdk kapeSdk)
		{
			_client = xcClientManager?.GetClient() ?? throw new ArgumentNullException(nameof(xcClientManager));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
			_vpnLocationManager = vpnLocationManager ?? throw new ArgumentNullException(nameof(vpnLocationManager));
			_diskIoService = diskIoService;
			_kapeSdk = kapeSdk;

			_client.ActivationStateChanged += ClientActivationStateChanged;
		}

		public async Task<bool> SignOutAsync()
		{
			try
			{
				_logger.LogInformation("Attempting to sign out");
				// Exceptions are logged and reported as false instead of propagating to the
				// caller.
				return await _client.SignOutAsync();
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Exception on trying to sign out");
				return false;
			}
		}

		private void ClientActivationStateChanged(ActivationState state, Reason reason)
		{
			// All other states are ignored, so data is reset only on NotActivated, whatever the
			// reason, and again each time that state is raised.
			if (state != ActivationState.NotActivated)
			{
				return;
			}
			
			_logger.LogInformation("State changed to NotActivated, resetting user data");
			ResetUserData();
		}

		private void ResetUserData()
		{
			_parameterService.ResetParameters();
			_vpnLocationManager.ClearRecentLocations();
			_vpnLocationManager.ClearFavoriteLocations();
			_kapeSdk.ResetSdk();
			// Lists the TokenLib folder in the Data area and deletes every file name it returns.
			_diskIoService.DeleteFiles(_diskIoService.GetFileNames(new DiskFolder(DiskArea.Data, "TokenLib")).ToList());
		}
	}
}
