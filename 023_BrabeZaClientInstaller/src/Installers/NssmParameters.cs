/*
 * Gathers NSSM service parameter names as string constants so callers need not spell them inline;
 * each value is spelled exactly like its constant's name.
 */
namespace BrabeZa.Client.Installer.Installers
{
    public static class NssmParameters
    {
        /// <summary>
        /// These three name the program the service launches, its arguments and its working
        /// directory.
        /// </summary>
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
        /// Stdin, stdout and stderr each have a path setting plus share mode, creation disposition
        /// and flags-and-attributes settings, whose names match the parameters of the Windows
        /// CreateFile call.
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
        /// These are four separate parameter names, one per stop method, rather than one combined
        /// setting.
        /// </summary>
        public const string AppStopMethodSkip = "AppStopMethodSkip";
        public const string AppStopMethodConsole = "AppStopMethodConsole";
        public const string AppStopMethodWindow = "AppStopMethodWindow";
        public const string AppStopMethodThreads = "AppStopMethodThreads";
        public const string AppThrottle = "AppThrottle";
        /// <summary>
        /// Rotation settings for the redirected output files.
        /// </summary>
        public const string AppRotateFiles = "AppRotateFiles";
        public const string AppRotateOnline = "AppRotateOnline";
        public const string AppRotateSeconds = "AppRotateSeconds";
        public const string AppRotateBytes = "AppRotateBytes";
        public const string AppRotateBytesHigh = "AppRotateBytesHigh";
        /// <summary>
        /// Names from here on have no App prefix; most match the registry value names Windows keeps
        /// for every service, such as ImagePath, Start and ObjectName.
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
