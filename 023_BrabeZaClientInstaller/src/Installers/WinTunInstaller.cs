/*
 * Same flow as TAPInstaller for the WinTun driver, but the constructor sets the enabled flag to
 * true, so it installs on OEM and store builds too. Every call delegates to DriverInstaller with
 * the WinTun device name and the paths captured at construction.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Installer.Environments;

namespace BrabeZa.Client.Installer.Installers
{
	public class WinTunInstaller : IWinTunInstaller
	{
		private readonly IDriverInstaller _driverInstaller;
		private readonly DriverInstallInfo _driverInfo;
		private readonly bool _isEnabled;

		public WinTunInstaller(
			IInstallerEnvironment env,
			IDriverInstaller driverInstaller)
		{
			if (env is null)
			{
				throw new ArgumentNullException(nameof(env));
			}

			_driverInstaller = driverInstaller ?? throw new ArgumentNullException(nameof(driverInstaller));
			_driverInfo = new DriverInstallInfo(env.WinTunDeviceName, env.WinTunInfPath, env.WinTunSysPath);
			_isEnabled = true;
		}

		public bool ShouldInstall()
		{
			return _isEnabled;
		}

		/// <summary>
		/// True only when the driver is present, its version matches the shipped sys file and the
		/// adapter exists.
		/// </summary>
		public bool IsInstalled()
		{
			return 
				!_isEnabled
				|| _driverInstaller.IsInstalled(_driverInfo.DeviceName, _driverInfo.SysPath);
		}

		public bool IsUninstalled()
		{
			return 
				!_isEnabled
				|| _driverInstaller.IsUninstalled(_driverInfo.DeviceName);
		}

		public Task<bool> Remove()
		{
			return 
				!_isEnabled
				? Task.FromResult(true)
				: _driverInstaller.Remove(_driverInfo.DeviceName);
		}

		public Task Install()
		{
			return
				!_isEnabled
				? Task.CompletedTask
				: _driverInstaller.Install(_driverInfo.DeviceName, _driverInfo.InfPath);
		}

		public bool SetMTU()
		{
			return
				!_isEnabled
				|| _driverInstaller.SetMTU(_driverInfo.DeviceName);
		}
	}
}
