using System;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Wmi;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Client.Installer.Environments;

namespace BrabeZa.Client.Installer.Installers
{
	public class DriverInstallerFactory : IDriverInstallerFactory
	{
		private readonly IInstallerEnvironment _env;
		private readonly IWmiService _wmi;
		private readonly IDiskIOService _diskIOService;
		private readonly IProcessService _processService;

		public DriverInstallerFactory(IInstallerEnvironment env, IWmiService wmi, IDiskIOService diskIOService, IProcessService processService)
		{
			// Each dependency is checked here, so a missing service fails when the factory is
			// built instead of later inside an installer; Create can then pass the fields on
			// without checks.
			_env = env ?? throw new ArgumentNullException(nameof(env));
			_wmi = wmi ?? throw new ArgumentNullException(nameof(wmi));
			_diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
			_processService = processService ?? throw new ArgumentNullException(nameof(processService));
		}

		/// <summary>
		/// Every call returns a new installer sharing these services; the installer takes the
		/// device name of info on each call, so info itself is not kept.
		/// </summary>
		public IDriverInstaller Create(DriverInstallInfo info) => new DriverInstaller(_env, _wmi, _diskIOService, _processService);
	}

	public interface IDriverInstallerFactory
	{
		IDriverInstaller Create(DriverInstallInfo info);
	}
}
