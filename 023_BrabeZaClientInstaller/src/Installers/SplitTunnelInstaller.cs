/*
 * Installs and removes the split tunnel kernel driver by running a bundled driver installer tool,
 * stopping the driver's service first so it can be replaced. Presence is checked through WMI under
 * a fixed driver name. It is disabled for store builds and OEM installs, in which case IsInstalled
 * reports true, ShouldInstall false, and Install and Remove complete at once. Install always
 * removes before installing from the sys path, so running it again replaces any existing driver.
 * Tool exit codes are logged, not returned.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.ServiceProcess;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Client.Installer.Services;
using BrabeZa.Utils.Disposables;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Wmi;

namespace BrabeZa.Client.Installer.Installers
{
	public class SplitTunnelInstaller : ISplitTunnelInstaller
	{
		private static readonly ILog Log = LogManager.GetLogger<SplitTunnelInstaller>();

		private const string SplitTunnelDriverName = "brabezasplittunnel";
		private const int SplitTunnelDriverInstallerTimeout = 60000;

		private readonly IInstallerEnvironment _env;
		private readonly IWmiService _wmi;
		private readonly IServiceControllerFactory _serviceControllerFactory;
		private readonly IProcessService _processService;
		private readonly bool _isEnabled;

		public SplitTunnelInstaller(
			IInstallerEnvironment env,
			IWmiService wmi,
			IServiceControllerFactory serviceControllerFactory,
			IProcessService processService,
			IInstallerSettings installerSettings,
			IBuildConfigurationHelper buildConfigurationHelper)
		{
			_env = env ?? throw new ArgumentNullException(nameof(env));
			_wmi = wmi ?? throw new ArgumentNullException(nameof(wmi));
			_serviceControllerFactory = serviceControllerFactory ?? throw new ArgumentNullException(nameof(serviceControllerFactory));
			_processService = processService ?? throw new ArgumentNullException(nameof(processService));

			if (buildConfigurationHelper.IsMsStore)
			{
				_isEnabled = false;
				return;
			}

			_isEnabled = !installerSettings.IsOem;
		}

		public bool IsInstalled()
		{
			if (!_isEnabled)
			{
				return true;
			}

			var driverExists = _wmi.GetDriver(SplitTunnelDriverName) != null;
			Log.Info($"Driver installed = {driverExists}");
			return driverExists;
		}

		public bool ShouldInstall()
		{
			return _isEnabled;
		}

		public Task Remove()
		{
			if(!_isEnabled)
			{
				return Task.CompletedTask;
			}

			return Task.Factory.StartNew(() =>
			{
				// The service is stopped before removal so the driver is not running while the
				// tool removes it.
				StopDriverService();
				CallDriverInstaller("remove");
			});
		}

		public Task Install()
		{
			if (!_isEnabled)
			{
				return Task.CompletedTask;
			}

			return Task.Factory.StartNew(() =>
			{
				StopDriverService();
				CallDriverInstaller("remove");
				// The argument is the quoted sys path, for example install "<install
				// dir>\splittunnel\driver\brabezasplittunnel.sys".
				CallDriverInstaller($"install \"{_env.SplitTunnelSysPath}\"");
			});
		}

		private void CallDriverInstaller(string args)
		{
			Log.Info($"Calling driver installer with args {args}");

			using var process = _processService.StartProcessSilently(
				_env.SplitTunnelInstallerPath.ToString(),
				args,
				captureContents: true);

			// One-minute wait; on timeout the process is not killed here, no output is read and
			// the exit code is logged as empty.
			var exited = process.WaitForExit(SplitTunnelDriverInstallerTimeout);

			Log.Info($"Driver installer exited with code {(exited ? process.ExitCode : default(int?))}");
			if (!exited)
			{
				return;
			}

			// Output is read only once the tool has exited within the timeout.
			var standardOutput = process.StandardOutput.ReadToEnd();
			if (!string.IsNullOrEmpty(standardOutput))
			{
				Log.Info("Driver installer exited with standard output : " + standardOutput);
			}

			var standardError = process.StandardError.ReadToEnd();
			if (!string.IsNullOrEmpty(standardError))
			{
				Log.Info("Driver installer exited with standard error : " + standardError);
			}
		}

		private void StopDriverService()
		{
			// Every device service controller is wrapped so each is disposed when the method ends,
			// not only the matched one.
			using var services = new DisposableCollection<IServiceController>(_serviceControllerFactory.GetDevices());
			var controller = services.FirstOrDefault(x => x.ServiceName == SplitTunnelDriverName);
			if (controller != null)
			{
				try
				{
					controller.Stop();
					// Any exception from stopping or from the 5-second wait is logged and
					// swallowed, so the remove or install still goes on.
					controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(5.0));
				}
				catch (Exception ex)
				{
					Log.Error("Failed to stop split tunnel service", ex);
				}
			}
		}
	}
}
