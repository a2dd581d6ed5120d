/*
 * Installs, updates and removes network device drivers by running the tapinstall tool, and checks
 * their state through WMI driver and adapter queries. TAPInstaller, DcoInstaller, WinTunInstaller
 * and OldWinTunInstaller call it with a device name and driver paths. A device counts as installed
 * only when WMI finds the driver, the installed file version matches the shipped sys file, and a
 * network adapter exists. A per-device marker file in local app data makes Install do nothing;
 * callers set, test and clear it through the flag methods. Install and Remove run on background
 * tasks.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Wmi;

namespace BrabeZa.Client.Installer.Installers
{
	public class DriverInstaller : IDriverInstaller
	{
		private static readonly ILog Log = LogManager.GetLogger<DriverInstaller>();

		/// <summary>
		/// Milliseconds per tapinstall run: 5 minutes on Windows 7, 1 minute elsewhere.
		/// </summary>
		private const int TapInstallTimeoutWin7 = 300000;
		private const int TapInstallTimeout = 60000;
		/// <summary>
		/// WMI delete result treated as success, alongside 0.
		/// </summary>
		private const uint WmiObjectNotFoundErrorCode = 16u;

		private readonly IInstallerEnvironment _env;
		private readonly IWmiService _wmi;
		private readonly IDiskIOService _diskIOService;
		private readonly IProcessService _processService;

		public DriverInstaller(IInstallerEnvironment env, IWmiService wmi, IDiskIOService diskIOService, IProcessService processService)
		{
			_env = env ?? throw new ArgumentNullException(nameof(env));
			_wmi = wmi ?? throw new ArgumentNullException(nameof(wmi));
			_diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
			_processService = processService ?? throw new ArgumentNullException(nameof(processService));
		}

		/// <summary>
		/// Creates an empty marker only when absent; the using closes the stream at once so the
		/// file is not left open.
		/// </summary>
		public void SetFailToInstallFlag(string deviceName)
		{
			var filepath = GetFailToInstallFlagPath(deviceName);
			if(!_diskIOService.IsFileExists(filepath)) {
				using var fs = _diskIOService.CreateFile(filepath);
			}
		}

		public bool IsFailToInstallFlagSet(string deviceName)
		{
			var filepath = GetFailToInstallFlagPath(deviceName);
			return _diskIOService.IsFileExists(filepath);
		}

		public void ClearFailToInstallFlag(string deviceName)
		{
			var filepath = GetFailToInstallFlagPath(deviceName);
			_diskIOService.DeleteFile(filepath);
		}

		/// <summary>
		/// Short-circuits left to right: a missing driver skips the version check, and a version
		/// mismatch skips the adapter query.
		/// </summary>
		public bool IsInstalled(string deviceName, DiskLocation sysPath)
		{
			return IsDriverFileInstalled(deviceName)
					&& !DriverRequiresUpdate(deviceName, sysPath)
					&& IsAdapterSetUp(deviceName);
		}

		/// <summary>
		/// Not the inverse of IsInstalled: it needs both the driver and the adapter gone and
		/// ignores versions.
		/// </summary>
		public bool IsUninstalled(string deviceName)
		{
			return !IsDriverFileInstalled(deviceName) && !IsAdapterSetUp(deviceName);
		}

		private bool IsDriverFileInstalled(string deviceName)
		{
			var driverExists = _wmi.GetDriver(deviceName) != null;
			Log.Info($"Driver installed = {driverExists}");
			return driverExists;
		}

		private bool DriverRequiresUpdate(string deviceName, DiskLocation sysPath)
		{
			// With no shipped sys file there is nothing to compare, so no update is reported and
			// IsInstalled can still be true.
			if (!_diskIOService.IsFileExists(sysPath))
			{
				return false;
			}

			var driverCacheVersion = GetInstalledDriverVersion(deviceName);
			Log.Info("Driver cache version: " + driverCacheVersion);
			var driverBuildVersion = _diskIOService.GetFileVersion(sysPath.ToString());
			Log.Info($"New version of {sysPath} is : {driverBuildVersion}");
			// Plain string comparison, so any difference, including an empty installed version
			// when WMI gives no path, counts as needing an update.
			var updateRequired = driverCacheVersion != driverBuildVersion;
			Log.Info($"Driver requires update = {updateRequired}");

			return updateRequired;
		}

		public Task<bool> Remove(string deviceName)
		{
			return Task.Factory.StartNew(() =>
			{
				// The WMI driver entry is deleted next whatever tapinstall returned, so a failed
				// or timed-out remove still cleans WMI.
				var processResult = CallTapInstall($"remove {deviceName}");

				var wmiResult = 0u;
				var driver = _wmi.GetDriver(deviceName);
				if (driver != null)
				{
					var deleteReturnCode = _wmi.DeleteDriver(driver);
					Log.Info($"DeleteDriver returned {deleteReturnCode}");
					// A return code that is not a uint counts as 0.
					wmiResult = deleteReturnCode as uint? ?? 0;
				}
				else
				{
					Log.Info("Driver is not found");
				}

				var wmiSucceeded = wmiResult == 0u || wmiResult == WmiObjectNotFoundErrorCode;
				// True only when tapinstall exited 0 and the WMI step returned 0, returned the
				// not-found code, or found no driver; a timed-out tapinstall gives -1 and fails.
				return processResult == 0 && wmiSucceeded;
			});
		}

		public Task Install(string deviceName, DiskLocation infPath)
		{
			return Task.Factory.StartNew(() =>
			{
				// A set failure flag turns Install into a no-op whose task still completes
				// normally.
				if (IsFailToInstallFlagSet(deviceName))
				{
					return;
				}

				// An existing adapter selects update mode, for example update "<inf>" tapbrabeza;
				// otherwise a fresh install creates the adapter.
				if (IsAdapterSetUp(deviceName))
				{
					CallTapInstall($"update \"{infPath}\" {deviceName}");
				}
				else
				{
					CallTapInstall($"install \"{infPath}\" {deviceName}");
				}
			});
		}

		private int CallTapInstall(string args)
		{
			Log.InfoFormat("Calling tapinstall with args {0} from {1}", args, _env.TapInstallPath);

			using var process = _processService.StartProcessSilently(_env.TapInstallPath.ToString(), args, false);
			process.WaitForExit(MiscUtils.IsWindows7() ? TapInstallTimeoutWin7 : TapInstallTimeout);

			if (process.HasExited)
			{
				Log.Info($"tapinstall exited with code {process.ExitCode}");
				return process.ExitCode;
			}

			// On timeout the process is killed and -1 is returned in place of an exit code.
			process.Kill();
			Log.Error("tapinstall took more then 5 mins, so the process has been manually killed.");
			return -1;
		}

		private string GetInstalledDriverVersion(string deviceName)
		{
			var driver = _wmi.GetDriver(deviceName);
			var pathName = driver?.PathName;
			if (pathName == null)
			{
				return string.Empty;
			}
			return _diskIOService.GetFileVersion(pathName.GetSystem32FolderAlias());
		}

		private bool IsAdapterSetUp(string deviceName)
		{
			var adapterExists = _wmi.GetNetworkAdapter(deviceName) != null;
			Log.Info($"Adapter set up = {adapterExists}");
			return adapterExists;
		}

		/// <summary>
		/// Enables the adapter, reads its connection name and runs netsh to set IPv4 MTU 1500. True
		/// only if netsh exits 0; an empty name, any exception or an unfinished process leaves -1
		/// and gives false.
		/// </summary>
		public bool SetMTU(string deviceName)
		{
			var exitCode = -1;
			Log.Info("Setting MTU value of TapAdapter");
			try
			{
				_wmi.ToggleAdapter(deviceName, true);
				var netConnectionId = _wmi.GetNetworkAdapterInterfaceName(deviceName);
				Log.Info("Setting MTU, NetConnectionID of TapAdapter is : " + netConnectionId);
				if (string.IsNullOrWhiteSpace(netConnectionId))
				{
					return false;
				}
				var netshArgs = $"interface ipv4 set subinterface \"{netConnectionId}\" mtu=1500";
				var setMtuExePath = System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.SystemX86),
					"netsh.exe");
				using var process = _processService.StartProcessSilently(setMtuExePath, netshArgs, false);
				// No timeout here, so a netsh that never exits blocks this call.
				process.WaitForExit();
				if (process.HasExited)
				{
					exitCode = process.ExitCode;
				}

				Log.Info($"Setting MTU exited with code {exitCode}");
			}
			catch (Exception ex)
			{
				Log.Error("SetMTU has an error", ex);
			}

			return exitCode == 0;
		}

		private DiskLocation GetFailToInstallFlagPath(string deviceName)
		{
			// For example, device "tapbrabeza" gives LocalAppData\v4\FailToInstalltapbrabezaFlag.
			var filepath = new DiskLocation(DiskArea.LocalAppData, "v4", "FailToInstall" + deviceName + "Flag");
			return filepath;
		}
	}
}
