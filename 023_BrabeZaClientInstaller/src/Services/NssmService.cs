/*
 * Implements INssmService by running the nssm executable from the installer environment with a
 * verb, the service name and any parameter or value as arguments. Each operation goes through one
 * private CallExe that waits up to 60 seconds, logs the exit code and any output, and returns the
 * exit code with stdout. Only GetParameter looks at the result; the other operations ignore it.
 */
using Common.Logging;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Utils.Services.Processes;
using System;

namespace BrabeZa.Client.Installer.Services
{
  public class NssmService : INssmService
  {
    private static readonly ILog Log = LogManager.GetLogger<NssmService>();

    private readonly IInstallerEnvironment _env;
    private readonly IProcessService _processService;

    public NssmService(
      IInstallerEnvironment env, IProcessService processService)
    {
      _env = env ?? throw new ArgumentNullException(nameof(env));
      _processService = processService ?? throw new ArgumentNullException(nameof(processService));
    }

    public void Install(string service, string path)
    {
      CallExe($"install {service} \"{path}\"", 60);
    }

    public void Stop(string service)
    {
      CallExe($"stop {service}", 60);
    }

    public void Remove(string service)
    {
      CallExe($"remove {service} confirm", 60);
    }

    public string GetParameter(string service, NssmParameter parameter)
    {
      var (exitCode, stdout) = CallExe($"get {service} {parameter}", 60);
      // A timeout gives a null exit code, which also differs from 0, so both failure and timeout
      // throw; the text returned is nssm's stdout untrimmed.
      if (exitCode != 0)
      {
        throw new Exception("Error getting service param from nssm");
      }
      return stdout;
    }

    public void SetParameter(string service, NssmParameter parameter, string value)
    {
      // The value follows the parameter name as given, so any quoting must already be in it, as
      // EngineInstaller does for the working directory.
      CallExe($"set {service} {parameter} {value}", 60);
    }

    public void ResetParameter(string service, NssmParameter parameter)
    {
      CallExe($"reset {service} {parameter}", 60);
    }

    // @returns
    // (exitCode, stdout)
    // If timeout, exitCode = null and stdout = null.
    // Th std out of the executable won't be received if the timeout occurrs, so it doesn't make sense to return it when the exe times out.
    private (int? exitCode, string stdout) CallExe(string args, int timeoutAsSeconds = 60)
    {
      var path = _env.NssmPath.ToString();

      Log.Info($"Calling {path} {args}");
      using var proc = _processService.StartProcessSilently(path, args, true);
      var processFinishedBeforeTimeout = proc.WaitForExit(timeoutAsSeconds * 1000);
      // The exit code is logged before the timeout check, so a timeout logs an empty code; output
      // is read only after the process has exited.
      Log.Info($"Process exited with code {(processFinishedBeforeTimeout ? proc.ExitCode : default(int?))} for {path} {args}");
      if (!processFinishedBeforeTimeout)
      {
        return (default(int?), default(string));
      }

      var stdout = proc.StandardOutput.ReadToEnd();
      if (!string.IsNullOrEmpty(stdout))
      {
        Log.Info($"Process exited with standard output : {stdout}");
      }

      var stderr = proc.StandardError.ReadToEnd();
      if (!string.IsNullOrEmpty(stderr))
      {
        Log.Info($"Process exited with standard error : {stderr}");
      }

      return processFinishedBeforeTimeout ? (proc.ExitCode, stdout) : (default(int?), default(string));
    }
  }
}
