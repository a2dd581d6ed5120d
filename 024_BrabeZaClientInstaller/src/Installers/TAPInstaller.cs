/*
 * Installs, updates and removes a TAP network adapter driver by running a bundled tapinstall
 * executable with install, update or remove arguments on background tasks. The static constructor
 * picks the tapinstall, .inf and .sys paths and the device name once. When PathUtils.IsInstalled
 * is false it uses fixed amd64 paths. Otherwise it uses architecture-specific paths beside the
 * base directory, with device tap0901 when InstallUtils.IsPreSigningHotfix is true and tapbrabeza
 * when it is not. IsInstalled needs both a network adapter whose ServiceName equals the device
 * name and a WMI driver entry whose file version matches the bundled .sys file. A flag file under
 * ProgramData blocks Install while it exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Linq;
using System.Threading.Tasks;

using Common.Logging;

namespace BrabeZa.Client.Installer.Installers
{
  public class TAPInstaller : ITAPInstaller
  {
    private static readonly string FailToInstallFlagPath = @"C:\ProgramData\BrabeZa\v4\FailToInstallTAPFlag";

    private static readonly string TapinstallPath;
    private static readonly string InfPath;
    private static readonly string SysPath;
	/// <summary>
	/// Defaults to tapbrabeza and is reassigned in the static constructor. Every WMI lookup and
	/// tapinstall argument uses it.
	/// </summary>
	private static readonly string DeviceName = "tapbrabeza";

    private static readonly ILog Log = LogManager.GetLogger<TAPInstaller>();

    static TAPInstaller()
    {
      if (!PathUtils.IsInstalled)
      {
        Log.Info("Initialising TAPInstaller: We are running from Visual Studio");
        TapinstallPath = @"C:\Program Files (x86)\BrabeZa\tap\tapinstall\amd64\tapinstall.exe";
        InfPath = @"""C:\Program Files (x86)\BrabeZa\tap\driver\amd64\OemVista.inf""";
        SysPath = @"C:\Program Files (x86)\BrabeZa\tap\driver\amd64\tapbrabeza.sys";
		DeviceName = "tapbrabeza";
        Log.Info($"TapInstallPath = {TapinstallPath}");
        Log.Info($"InfPath = {InfPath}");
		Log.Info($"DeviceName = {DeviceName}");
        Log.Info($"Fail flag set = {IsFailToInstallFlagSet()}");
      }
      else
      {
		Log.Info("Initialising TAPInstaller: We are running from Program File (x86)");
		var arch = Environment.Is64BitOperatingSystem ? "amd64" : "x86";
		TapinstallPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"..\tap\tapinstall\{arch}\tapinstall.exe");
		// The tapinstall and .inf paths are wrapped in quotes so that paths with spaces stay
		// single command-line tokens. The InfPath literal in the other branch already carries its
		// quotes.
		TapinstallPath = "\"" + TapinstallPath + "\"";
		InfPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"..\tap\driver\{arch}\OemVista.inf");
		InfPath = "\"" + InfPath + "\"";
		if (InstallUtils.IsPreSigningHotfix())
		{
		  Log.Info("OS is PreSigningHotfix");
		  DeviceName = "tap0901";
		  SysPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"..\tap\driver\{arch}\tap0901.sys");
		}
		else
		{
		  Log.Info("OS is PostSigningHotfix");
		  DeviceName = "tapbrabeza";
		  SysPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"..\tap\driver\{arch}\tapbrabeza.sys");
		}
        Log.Info($"TapInstallPath = {TapinstallPath}");
        Log.Info($"InfPath = {InfPath}");
		Log.Info($"SysPath = {SysPath}");
		Log.Info($"DeviceName = {DeviceName}");
		Log.Info($"Fail flag set = {IsFailToInstallFlagSet()}");
      }
    }

	public static void SetFailToInstallFlag()
	{
	  if (!File.Exists(FailToInstallFlagPath))
	  {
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

	public bool IsDriverFileInstalledAndUpToDate()
	{
	  var isDriverPresent = GetDriver() != null;

	  Log.Info($"Driver installed = {isDriverPresent}");

	  return isDriverPresent && !DriverRequiresUpdate();
	}

    public bool IsInstalled()
	{
	  var isAdapterSetUp = IsAdapterSetUp();

	  Log.Info($"Adapter set up   = {isAdapterSetUp}");

	  return IsDriverFileInstalledAndUpToDate() && isAdapterSetUp;
    }

	public bool DriverRequiresUpdate()
	{
	  var installedVersion = GetInstalledDriverVersion();
	  Log.Info($"Driver cache version: {installedVersion}");

	  var newVersion = FileVersionInfo.GetVersionInfo(SysPath).FileVersion;
	  Log.Info($"New version: {newVersion}");

	  var requiresUpdate = installedVersion != newVersion;
	  Log.Info($"Driver requires update = {requiresUpdate}");

	  return requiresUpdate;
    }

    public Task Remove()
    {
      return Task.Factory.StartNew(() =>
      {
		// Unlike Install, removal ignores the fail flag.
		CallTapInstall($"remove {DeviceName}");
      });
    }

    public Task Install()
    {
      return Task.Factory.StartNew(() =>
      {
		if (IsFailToInstallFlagSet()) return;

	    // An existing adapter gets the update command, so repeated installs reuse it rather than
	    // adding another adapter. The install command runs only when no adapter with this service
	    // exists.
	    if (IsAdapterSetUp())
			CallTapInstall($"update {InfPath} {DeviceName}");
		else
			CallTapInstall($"install {InfPath} {DeviceName}");
      });
    }

	private static void CallTapInstall(string args)
	{
	  Log.Info($"Calling tapinstall with args {args}");

	  var startInfo = new ProcessStartInfo
	  {
		FileName = TapinstallPath,
		Arguments = args,
		RedirectStandardOutput = true,
		RedirectStandardError = true,
		UseShellExecute = false,
		CreateNoWindow = true
	  };
	  var process = new Process { StartInfo = startInfo, EnableRaisingEvents = true };
	  process.Start();
	  // On timeout the process is neither killed nor waited on further. ExitCode is not read in
	  // that case, because it is unavailable before the process exits.
	  if (!process.WaitForExit(5 * 60 * 1000)) // 5 minutes timeout
	  {
		Log.Warn($"tapinstall with args {args} did not exit within the timeout");
		return;
	  }
	  Log.Info($"tapinstall exited with code {process.ExitCode}");
	}

	private ManagementBaseObject GetDriver()
	{
	  var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_SystemDriver")
	  {
		Condition = $"Name = '{DeviceName}'"
	  });

	  return searcher.Get().Cast<ManagementBaseObject>().FirstOrDefault();
	}

	private string GetInstalledDriverVersion()
	{
	  var driver = GetDriver();
	  // PathName is null when no driver matched. An empty string is returned then, which
	  // DriverRequiresUpdate treats as a differing version.
	  var driverPath = driver?["PathName"] as string;
	  if (driverPath == null) return string.Empty;

	  // Redirection is switched off only around the version read, so the path reported by WMI is
	  // read as given, then switched back on.
	  InstallUtils.EnableWow64FSRedirection(false);
	  var versionInfo = FileVersionInfo.GetVersionInfo(driverPath);
	  InstallUtils.EnableWow64FSRedirection(true);

	  return versionInfo?.FileVersion;
	}

    private bool IsAdapterSetUp()
    {
      var adapterSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
      // An adapter with a null ServiceName casts to null and simply fails the comparison.
      return adapterSearcher.Get().Cast<ManagementObject>().Any(item => ((string) item["ServiceName"]) == DeviceName);
    }
  }
}
