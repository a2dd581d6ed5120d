/*
 * Installs, removes and updates the split-tunnel kernel driver by running a bundled driver
 * installer executable with install or remove arguments, each operation on a background task. The
 * static constructor fixes the installer and .sys paths once, either to absolute Program Files
 * (x86) locations or relative to the application's base directory. Presence is checked by querying
 * WMI Win32_SystemDriver for a driver named brabezasplittunnel, and removal first stops that
 * driver's service. When InstallUtils.IsPreSigningHotfix is true, every operation does nothing and
 * the driver counts as installed. A flag file under ProgramData additionally blocks Install while
 * it exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;

using Common.Logging;

using BrabeZa.Client.Installer.Helpers;

namespace BrabeZa.Client.Installer.Installers
{
  public class SplitTunnelInstaller : ISplitTunnelInstaller
  {
    /// <summary>
    /// The flag persists between runs as an empty file, and only its existence is checked, never
    /// its content.
    /// </summary>
    private static readonly string FailToInstallFlagPath = @"C:\ProgramData\BrabeZa\v4\FailToInstallSplitTunnelFlag";

    private static readonly string DriverInstallerPath;
    private static readonly string SysPath;
    
    private static readonly ILog Log = LogManager.GetLogger<SplitTunnelInstaller>();

    static SplitTunnelInstaller()
    {
      // When PathUtils.IsInstalled is false, absolute paths are used. Otherwise the paths resolve
      // one level above the base directory into a sibling splittunnel folder.
      if (!PathUtils.IsInstalled)
      {
        Log.Info("Initialising SplitTunnelInstaller: We are running from Visual Studio");
        DriverInstallerPath = @"C:\Program Files (x86)\BrabeZa\splittunnel\brabezadriverinstaller.exe";
        SysPath = @"C:\Program Files (x86)\BrabeZa\splittunnel\brabezasplittunnel.sys";
      }
      else
      {
        Log.Info("Initialising SplitTunnelInstaller: We are running from Program File (x86)");
        DriverInstallerPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\splittunnel\brabezadriverinstaller.exe");
        SysPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\splittunnel\brabezasplittunnel.sys");
      }
      
      Log.Info($"DriverInstallerPath = {DriverInstallerPath}");
      Log.Info($"SysPath = {SysPath}");
      Log.Info($"Fail flag set = {IsFailToInstallFlagSet()}");
	}

	public static void SetFailToInstallFlag()
	{
	  if (!File.Exists(FailToInstallFlagPath))
	  {
	    // Disposing right away closes the handle, so the empty file is not left open.
	    File.Create(FailToInstallFlagPath).Dispose();
	  }
	}

	public static bool IsFailToInstallFlagSet()
	{
	  return File.Exists(FailToInstallFlagPath);
	}

	public static void ClearFailToInstallFlag()
	{
	  File.Delete(FailToInstallFlagPath);
	}

    public bool IsInstalled()
    {
      // Returning true here means callers see nothing to install on such systems, which matches
      // the early returns in Remove, Install and Update.
      if (InstallUtils.IsPreSigningHotfix()) return true;
      
	  bool isDriverPresent = GetDriver() != null;

	  Log.Info($"Driver installed = {isDriverPresent}");

	  return isDriverPresent;
	}

	public Task Remove()
	  {
		return Task.Factory.StartNew(() =>
		{
		  if (InstallUtils.IsPreSigningHotfix()) return;
			// The driver's service is asked to stop before the installer's remove call runs. Stop
			// only requests the stop and does not wait for the stopped state.
			StopDriverService();
			CallDriverInstaller("remove");
		  return;
		});
	}

    public Task Install()
    {
      return Task.Factory.StartNew(() =>
      {
        if (IsFailToInstallFlagSet() || InstallUtils.IsPreSigningHotfix()) return;
        // SysPath is quoted because it can contain spaces, as in Program Files (x86).
        CallDriverInstaller($"install \"{SysPath}\"");
        return;
      });
    }

    public Task Update()
    {
      return Task.Factory.StartNew(() =>
      {
		if (InstallUtils.IsPreSigningHotfix()) return;
		
	    // Install runs after Remove, and the outer task waits for both, so it finishes only once
	    // removal and install have run.
	    Remove().Wait();
	    Install().Wait();
      });
    }

	private static void CallDriverInstaller(string args)
	{
	  Log.Info($"Calling driver installer with args {args}");

	  var startInfo = new ProcessStartInfo
	  {
		FileName = DriverInstallerPath,
		Arguments = args,
		RedirectStandardOutput = true,
		RedirectStandardError = true,
		UseShellExecute = false,
		CreateNoWindow = true
	  };
	  var process = new Process { StartInfo = startInfo, EnableRaisingEvents = true };
	  process.Start();
	  process.WaitForExit(1 * 60 * 1000); // 1 minute timeout
	  Log.Info($"Driver installer exited with code {process.ExitCode}");
	}

	private ManagementBaseObject GetDriver()
	{
	  var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_SystemDriver")
	  {
		Condition = "Name = 'brabezasplittunnel'"
	  });

	  return searcher.Get().Cast<ManagementBaseObject>().FirstOrDefault();
	}

	private void StopDriverService()
	{
	  // GetDevices returns controllers for driver services. Wrapping them in DisposableCollection
	  // disposes every controller when the block ends, including those that did not match.
	  using (var services = new DisposableCollection<ServiceController>(ServiceController.GetDevices()))
	  {
		var driver = services.FirstOrDefault(x => x.ServiceName == "brabezasplittunnel");
		if (driver == null) return;

		// A driver that is already stopped or stopping is left alone. Only other states get a Stop
		// request.
		if (driver.Status != ServiceControllerStatus.Stopped && driver.Status != ServiceControllerStatus.StopPending)
		{
		  driver.Stop();
		}
	  }
	}
  }
}
