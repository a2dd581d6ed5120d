/*
 * Installs and removes the PKF network filter driver by running the Windows netcfg tool, and
 * detects it by asking WMI for the driver. It is disabled for store builds and OEM installs; then
 * Install completes at once, Remove reports success, IsUninstalled is true and ShouldInstall is
 * false. IsInstalled queries WMI whether enabled or not. Install and Remove run on background
 * tasks, and each netcfg call is capped at one minute before being killed.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Wmi;

namespace BrabeZa.Client.Installer.Installers
{
	public class PKFInstaller : IPKFInstaller
	{
		private static readonly ILog Log = LogManager.GetLogger<PKFInstaller>();

		private const int NetcfgTimeout = 60000;
		private const uint WmiObjectNotFoundErrorCode = 16u;

		private readonly IInstallerEnvironment _env;
		private readonly IWmiService _wmi;
		private readonly IProcessService _processService;
		private readonly bool _isEnabled;

		public PKFInstaller(
			IInstallerEnvironment env,
			IWmiService wmi,
			IProcessService processService,
			IBuildConfigurationHelper buildConfigurationHelper,
			IInstallerSettings installerSettings)
		{
			_env = env ?? throw new ArgumentNullException(nameof(env));
			_wmi = wmi ?? throw new ArgumentNullException(nameof(wmi));
			_processService = processService ?? throw new ArgumentNullException(nameof(processService));

			// A store build disables the driver regardless of the OEM flag; otherwise it is
			// enabled only for non-OEM installs.
			if (buildConfigurationHelper.IsMsStore)
			{
				_isEnabled = false;
				return;
			}

			_isEnabled = !installerSettings.IsOem;
		}

		private int CallNetcfg(string args)
		{
			// support to run 32 bit process on 64-bit machine
			var netcfgPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) +
				(Environment.Is64BitOperatingSystem ? "\\Sysnative\\netcfg.exe" : "\\System32\\netcfg.exe");
			Log.Info("Calling netcfg in path: " + netcfgPath + " with args: " + args);

			using var process = _processService.StartProcessSilently(netcfgPath, args, captureContents: true);
			// Output is read while waiting, so a process that fills its output buffer does not block.
			var standardOutputTask = process.StandardOutput.ReadToEndAsync();
			var standardErrorTask = process.StandardError.ReadToEndAsync();
			// After the timeout the process is killed, so ExitCode can be read once it has exited.
			if (!process.WaitForExit(NetcfgTimeout))
			{
				process.Kill();
				process.WaitForExit();
			}

			Log.Info($"netcfg exited with code {process.ExitCode}");

			// Read after exit, so the logged text covers everything the tool wrote.
			var standardOutput = standardOutputTask.Result;
			if (!string.IsNullOrEmpty(standardOutput))
			{
				Log.Info("netcfg exited with standard output : " + standardOutput);
			}

			var standardError = standardErrorTask.Result;
			if (!string.IsNullOrEmpty(standardError))
			{
				Log.Info("netcfg exited with standard error : " + standardError);
			}

			return process.ExitCode;
		}

		public bool ShouldInstall()
		{
			Log.Info($"PKF should install : {_isEnabled}");
			return _isEnabled;
		}

		public bool IsInstalled()
		{
			var driverExists = _wmi.GetDriver(_env.PKFDeviceName) != null;
			Log.Info($"Driver installed = {driverExists}");
			return driverExists;
		}

		public bool IsUninstalled()
		{
			// A disabled driver always counts as uninstalled, even if WMI still lists it.
			return !_isEnabled || !IsInstalled();
		}

		public Task<bool> Remove()
		{
			if (!_isEnabled)
			{
				return Task.FromResult(true);
			}

			return Task.Factory.StartNew(() =>
			{
				// The -u switch uninstalls the component named by the device name; any WMI driver
				// entry is then deleted whatever netcfg returned.
				var processResult = CallNetcfg("-v -u \"" + _env.PKFDeviceName + "\"");

				var wmiResult = 0u;
				var driver = _wmi.GetDriver(_env.PKFDeviceName);
				if (driver != null)
				{
					var deleteReturnCode = _wmi.DeleteDriver(driver);
					Log.Info($"DeleteDriver returned {deleteReturnCode}");
					wmiResult = deleteReturnCode as uint? ?? 0;
				}
				else
				{
					Log.Info("Driver is not found");
				}

				var wmiSucceeded = wmiResult == 0u || wmiResult == WmiObjectNotFoundErrorCode;
				// Same success rule as the tapinstall path: netcfg must exit 0 and the WMI step
				// must return 0, the not-found code, or find no driver.
				return processResult == 0 && wmiSucceeded;
			});
		}

		public Task Install()
		{
			if(!_isEnabled)
			{
				return Task.CompletedTask;
			}

			return Task.Factory.StartNew(() =>
			{
				// The -l switch gives the inf file, -c s the service class and -i the component
				// id; the exit code is only logged inside CallNetcfg, and this task carries no
				// result.
				CallNetcfg($"-v -l \"{_env.PKFInfPath}\" -c s -i \"{_env.PKFDeviceName}\"");
			});
		}
	}
}
