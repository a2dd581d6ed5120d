/*
 * Declares the nssm operations the installer uses to register, stop, remove and configure a
 * Windows service, and names the service parameters that can be read, written or reset.
 */
namespace BrabeZa.Client.Installer.Services
{
  public interface INssmService
  {
    void Install(string service, string path);
    void Stop(string service);
    void Remove(string service);
    string GetParameter(string service, NssmParameter parameter);
    void SetParameter(string service, NssmParameter parameter, string value);
    void ResetParameter(string service, NssmParameter parameter);
  }

  /// <summary>
  /// NssmService writes these member names into the command line by string interpolation, so each
  /// is sent exactly as spelled here.
  /// </summary>
  public enum NssmParameter
  {
    Application,
    AppParameters,
    AppDirectory,
    AppExit,
    AppAffinity,
    AppEnvironment,
    AppEnvironmentExtra,
    AppNoConsole,
    AppPriority,
    AppRestartDelay,
    AppStdin,
    AppStdinShareMode,
    AppStdinCreationDisposition,
    AppStdinFlagsAndAttributes,
    AppStdout,
    AppStdoutShareMode,
    AppStdoutCreationDisposition,
    AppStdoutFlagsAndAttributes,
    AppStderr,
    AppStderrShareMode,
    AppStderrCreationDisposition,
    AppStderrFlagsAndAttributes,
    AppStopMethodSkip,
    AppStopMethodConsole,
    AppStopMethodWindow,
    AppStopMethodThreads,
    AppThrottle,
    AppRotateFiles,
    AppRotateOnline,
    AppRotateSeconds,
    AppRotateBytes,
    AppRotateBytesHigh,
    DependOnGroup,
    DependOnService,
    Description,
    DisplayName,
    ImagePath,
    ObjectName,
    Name,
    Start,
    Type
  }
}
