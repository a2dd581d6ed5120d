/*
 * Collects string constants, each equal to its own field name, so callers can name service
 * parameters without scattering string literals. The App-prefixed names cover how the managed
 * application is launched, its working directory and environment, how its standard streams are
 * redirected, how it is stopped, restart throttling and output file rotation. The unprefixed group
 * at the end holds service-level settings. Nothing here holds logic or state.
 */
namespace BrabeZa.Client.Installer.Installers
{
  public static class NssmParameters
  {
    public const string Application = "Application";
    public const string AppParameters = "AppParameters";

    public const string AppDirectory = "AppDirectory";

    public const string AppExit = "AppExit";

    public const string AppAffinity = "AppAffinity";

    public const string AppEnvironment = "AppEnvironment";

    public const string AppEnvironmentExtra = "AppEnvironmentExtra";

    public const string AppNoConsole = "AppNoConsole";

    public const string AppPriority = "AppPriority";

    public const string AppRestartDelay = "AppRestartDelay";

    /// <summary>
    /// Each of the three standard streams has the same four settings: a target, plus share mode,
    /// creation disposition and flags-and-attributes, the same trio of parameters the Win32
    /// CreateFile call takes.
    /// </summary>
    public const string AppStdin = "AppStdin";
    public const string AppStdinShareMode = "AppStdinShareMode";
    public const string AppStdinCreationDisposition = "AppStdinCreationDisposition";
    public const string AppStdinFlagsAndAttributes = "AppStdinFlagsAndAttributes";
    public const string AppStdout = "AppStdout";
    public const string AppStdoutShareMode = "AppStdoutShareMode";
    public const string AppStdoutCreationDisposition = "AppStdoutCreationDisposition";
    public const string AppStdoutFlagsAndAttributes = "AppStdoutFlagsAndAttributes";
    public const string AppStderr = "AppStderr";
    public const string AppStderrShareMode = "AppStderrShareMode";
    public const string AppStderrCreationDisposition = "AppStderrCreationDisposition";
    public const string AppStderrFlagsAndAttributes = "AppStderrFlagsAndAttributes";

    /// <summary>
    /// Each way of stopping the application has its own name rather than one combined setting.
    /// </summary>
    public const string AppStopMethodSkip = "AppStopMethodSkip";
    public const string AppStopMethodConsole = "AppStopMethodConsole";
    public const string AppStopMethodWindow = "AppStopMethodWindow";
    public const string AppStopMethodThreads = "AppStopMethodThreads";

    public const string AppThrottle = "AppThrottle";
    public const string AppRotateFiles = "AppRotateFiles";
    public const string AppRotateOnline = "AppRotateOnline";
    public const string AppRotateSeconds = "AppRotateSeconds";
    public const string AppRotateBytes = "AppRotateBytes";
    public const string AppRotateBytesHigh = "AppRotateBytesHigh";

    /// <summary>
    /// ImagePath, ObjectName, Start, Type, DisplayName, Description, DependOnService and
    /// DependOnGroup are the standard value names under a Windows service's registry key.
    /// </summary>
    public const string DependOnGroup = "DependOnGroup";
    public const string DependOnService = "DependOnService";
    public const string Description = "Description";
    public const string DisplayName = "DisplayName";
    public const string ImagePath = "ImagePath";
    public const string ObjectName = "ObjectName";
    public const string Name = "Name";
    public const string Start = "Start";
    public const string Type = "Type";
  }
}
