/*
 * Installs, removes, starts, stops and configures the engine as a Windows service named
 * BrabeZaService, and runs the engine's migrate command. Service registration and parameters go
 * through INssmService, while start and stop run net.exe and the migration runs the engine
 * executable directly, each through the private CallExe, which waits with a timeout and logs
 * output. Every path lives under a ProgramData v4 root built once in the constructor. An empty
 * flag file under that root blocks Install until cleared. Logging is toggled by adding or removing
 * --verbose in the service arguments, and a running service is stopped and restarted around the
 * change.
 */
using Common.Logging;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Client.Installer.Migration;
using BrabeZa.Client.Installer.Services;
using BrabeZa.Utils;
using BrabeZa.Utils.Disposables;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Processes;
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Collections.Generic;

namespace BrabeZa.Client.Installer.Installers
{
  public interface IEngineInstaller
  {
    void SetFailToInstallFlag();

    bool IsFailToInstallFlagSet();

    void ClearFailToInstallFlag();

    Task Start();

    Task Stop();

    Task Install();

    Task Uninstall();

    bool IsInstalled();

    bool IsStarted();

    bool GetLogging();

    void SetLogging(bool enable);

    int Migrate();

    bool IsMigrationNeeded();
  }

  public partial class EngineInstaller : IEngineInstaller
  {
    private static readonly ILog Log = LogManager.GetLogger<EngineInstaller>();

    /// <summary>
    /// Used as the nssm service name and the net.exe argument, and compared case-insensitively when
    /// searching installed services.
    /// </summary>
    private const string ServiceName = "BrabeZaService";
    private const string VerboseArgument = "--verbose";

    private readonly IInstallerEnvironment _env;
    private readonly IInstallUtilsService _installUtilsService;
    private readonly IDiskIOService _diskIOService;
    private readonly IProcessService _processService;
    private readonly IConfigurationService _configurationService;
    private readonly INssmService _nssmService;
    private readonly IMigrationStorage _migrationStorage;

    private readonly DiskLocation _rootDir;
    private readonly DiskLocation _logDir;
    private readonly DiskLocation _userFilePath;
    private readonly DiskLocation _failToInstallFlagPath;
    private readonly DiskLocation[] _migrationCheckFilePaths;

    public EngineInstaller(
      IInstallerEnvironment env,
      IInstallUtilsService installUtilsService,
      IDiskIOService diskIOService,
      IProcessService processService,
      IConfigurationService configurationService,
      INssmService nssmService,
      IMigrationStorage migrationStorage)
    {
      _env = env ?? throw new ArgumentNullException(nameof(env));
      _installUtilsService = installUtilsService ?? throw new ArgumentNullException(nameof(installUtilsService));
      _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
      _processService = processService ?? throw new ArgumentNullException(nameof(processService));
      _configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
      _nssmService = nssmService ?? throw new ArgumentNullException(nameof(nssmService));
      _migrationStorage = migrationStorage ?? throw new ArgumentNullException(nameof(migrationStorage));

      // Every other location is combined from this root, and its text form is passed to the engine
      // as --workdir.
      _rootDir = new DiskLocation(DiskArea.ProgramData, "v4", "");
      _logDir = _rootDir.Combine("log", "");
      _userFilePath = _rootDir.Combine("", "userdata2.dat");
      _failToInstallFlagPath = _rootDir.Combine("", "FailToInstallEngineFlag");
      _migrationCheckFilePaths = new[]
      {
        _rootDir.Combine("data", "e21fb121.bin"),
        _rootDir.Combine("data", "f8emn5ck.bin")
      };
    }

    public void SetFailToInstallFlag()
    {
      // Creates an empty marker file only when it is absent, so repeated calls leave one file; the
      // using disposes the returned handle at once.
      if (!_diskIOService.IsFileExists(_failToInstallFlagPath))
      {
        using var _ = _diskIOService.CreateFile(_failToInstallFlagPath);
      }
    }

    public bool IsFailToInstallFlagSet()
    {
      return _diskIOService.IsFileExists(_failToInstallFlagPath);
    }

    public void ClearFailToInstallFlag()
    {
      _diskIOService.DeleteFile(_failToInstallFlagPath);
    }

    public Task Start()
    {
      {
        // Runs net.exe on a pool thread; the lambda returns CallExe's exit code, null after the 60
        // second timeout, so the task is a Task<int?> returned as Task.
        return Task.Factory.StartNew(() =>
        {
          var exitCode = CallExe("net.exe", $"start {ServiceName}");
          return exitCode;
        });
      }
    }

    public Task Stop()
    {
      {
        return Task.Factory.StartNew(() =>
        {
          CallExe("net.exe", $"stop {ServiceName}");
        });
      }
    }

    public Task Install()
    {
      return Task.Factory.StartNew(() =>
      {
        // A set fail flag makes Install do nothing, not even create the log directory, until
        // ClearFailToInstallFlag runs.
        if (IsFailToInstallFlagSet())
        {
          return;
        }

        _diskIOService.CreateDirectory(_logDir);

        _nssmService.Install(ServiceName, _env.XvpndPath.ToString());

        // The working root is quoted so spaces in the path stay one argument, and start comes
        // last; SetEngineLogging later edits this same string.
        SetServiceParam(NssmParameter.AppParameters,
          $"--workdir \"{_rootDir}\" --client-version {_installUtilsService.ClientVersion} " +
          $"--generation128=12 --generation256=12 --client-build {_installUtilsService.BuildVersion} start");

        SetServiceParam(NssmParameter.DisplayName, "BrabeZa Service");
        SetServiceParam(NssmParameter.Description,
          "This service enables BrabeZa to connect to VPN locations and allows Network Lock to operate. " +
          "It also ensures that VPN locations and configuration settings are updated on a regular basis. " +
          "If this service is stopped, BrabeZa will not function and any VPN connection will be terminated.");
        SetServiceParam(NssmParameter.AppNoConsole, "1");
      });
    }

    public Task Uninstall()
    {
      return Task.Factory.StartNew(() =>
      {
        // Stop runs before remove, and neither outcome is checked, so the task completes even if
        // one fails or times out.
        _nssmService.Stop(ServiceName);
        _nssmService.Remove(ServiceName);
      });
    }

    public bool IsInstalled()
    {
      // The collection disposes every service controller on return; both names are lowercased so
      // case differences still match.
      using var serviceControllers = new DisposableCollection<IServiceController>(_installUtilsService.GetWindowsServices());
        var installed = serviceControllers.Any(controller => controller.ServiceName.ToLower() == ServiceName.ToLower());
        Log.Info($"IsInstalled = {installed}");
        return installed;
    }

    public bool IsStarted()
    {
      using var serviceControllers = new DisposableCollection<IServiceController>(_installUtilsService.GetWindowsServices());
      {
        // True only when IsInstalled's own enumeration finds the service and this list shows it in
        // the Running state.
        var started = IsInstalled() && serviceControllers.Any(controller => controller.ServiceName.ToLower() == ServiceName.ToLower() && controller.Status == ServiceControllerStatus.Running);

        Log.Info($"IsStarted = {started}");

        return started;
      }
    }

    /// <summary>
    /// The engine logs when its service arguments carry the verbose switch.
    /// </summary>
    public bool GetLogging()
    {
      // Returns false for a missing service without asking nssm; GetParameter throws if nssm fails
      // or times out.
      return IsInstalled()
        && _nssmService.GetParameter(ServiceName, NssmParameter.AppParameters).Split(' ').Contains(VerboseArgument);
    }

    /// <summary>
    /// Changes the installed service's arguments (restarting a running engine) and keeps the choice in
    /// the migration data, so it survives an upgrade.
    /// </summary>
    public void SetLogging(bool enable)
    {
      if (IsInstalled())
      {
        SetLoggingAndRestart(ServiceName, enable);
      }
      _migrationStorage.Save(new MigrationData { IsLoggingEnabled = enable });
    }

    private void SetLoggingAndRestart(string serviceName, bool enable)
    {
      // Arguments change only while the service is stopped, and a service that was not running
      // stays stopped; each Wait blocks until net.exe ends or times out.
      var wasStarted = IsStarted();
      if (wasStarted)
      {
        Stop().Wait();
      }

      SetEngineLogging(serviceName, enable);

      if (wasStarted)
      {
        Start().Wait();
      }
    }

    private void SetEngineLogging(string serviceName, bool enable)
    {
      // Trims, splits on single spaces and drops every --verbose token, so repeats collapse.
      // Example: "--workdir "D" start" with enable true becomes "--verbose --workdir "D" start";
      // empty tokens from double spaces are rejoined, keeping other spacing.
      var arguments = _nssmService.GetParameter(serviceName, NssmParameter.AppParameters).Trim()
        .Split(' ').Where(argument => argument != VerboseArgument).ToList();
      if (enable)
      {
        arguments.Insert(0, VerboseArgument);
      }
      _nssmService.SetParameter(serviceName, NssmParameter.AppParameters, string.Join(" ", arguments));
    }

    private void SetServiceParam(NssmParameter param, string value)
    {
      _nssmService.SetParameter(ServiceName, param, value);
    }

    private int? CallExe(DiskLocation path, string args, int timeoutAsSeconds = 60)
    {
      return CallExe(path.ToString(), args, timeoutAsSeconds);
    }

    private int? CallExe(string path, string args, int timeoutAsSeconds = 60)
    {
      Log.Info($"Calling {path} {args}");
      using var proc = _processService.StartProcessSilently(path, args, true);
      // The timeout is in seconds and WaitForExit takes milliseconds, so the default 60 becomes
      // 60000.
      var processFinishedBeforeTimeout = proc.WaitForExit(timeoutAsSeconds * 1000);
      if (!processFinishedBeforeTimeout)
      {
        Log.Info($"Process did not exit within {timeoutAsSeconds} seconds for {path} {args}");
        return null;
      }
      var stdout = proc.StandardOutput.ReadToEnd();
      var stderr = proc.StandardError.ReadToEnd();
      Log.Info($"Process exited with code {(processFinishedBeforeTimeout ? proc.ExitCode : default(int?))} for {path} {args}");
      if (!string.IsNullOrEmpty(stdout))
      {
        Log.Info($"Process exited with standard output : {stdout}");
      }
      if (!string.IsNullOrEmpty(stderr))
      {
        Log.Info($"Process exited with standard error : {stderr}");
      }
      return processFinishedBeforeTimeout ? proc.ExitCode : default(int?);
    }

    public int Migrate()
    {
      var exitCode = CallExe(_env.XvpndPath, $"--workdir \"{_rootDir}\" --client-version {_installUtilsService.ClientVersion} migrate");

      // A timeout yields 1, so callers get a non-zero code instead of null.
      return exitCode ?? 1;
    }
  }
}
