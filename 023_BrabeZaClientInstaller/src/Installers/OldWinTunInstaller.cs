/*
 * Removes the legacy WinTun adapter through the shared DriverInstaller; there is no install
 * operation. The constructor sets _isEnabled to true, so both methods delegate with the old device
 * name.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Client.Installer.Environments;

namespace BrabeZa.Client.Installer.Installers
{
	public class OldWinTunInstaller : IOldWinTunInstaller
	{
		private static readonly ILog Log = LogManager.GetLogger<OldWinTunInstaller>();

		private readonly IDriverInstaller _driverInstaller;
		private readonly string _deviceName;
		private readonly bool _isEnabled;

		public OldWinTunInstaller(
			IInstallerEnvironment env,
			IDriverInstaller driverInstaller)
		{
			if (env is null)
			{
				throw new ArgumentNullException(nameof(env));
			}

			_driverInstaller = driverInstaller ?? throw new ArgumentNullException(nameof(driverInstaller));
			_deviceName = env.OldWinTunDeviceName;
			_isEnabled = true;

			Log.Info($"WinTun is {(_isEnabled ? "enabled" : "disabled")}");
		}

		public bool IsUninstalled()
		{
			// True only when both the old driver and its adapter are gone.
			return !_isEnabled || _driverInstaller.IsUninstalled(_deviceName);
		}

		/// <summary>
		/// The task result is true only if tapinstall removal and the WMI cleanup both succeed.
		/// </summary>
		public Task<bool> Remove()
		{
			return _isEnabled
				? _driverInstaller.Remove(_deviceName)
				: Task.FromResult(true);
		}
	}
}
