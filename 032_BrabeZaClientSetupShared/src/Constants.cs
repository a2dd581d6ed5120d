/*
 * Defines public string constants: one message token and the names of three environment variables.
 */
namespace BrabeZa.Client.Setup.Shared
{
    public class Constants
    {
        public const string XvMsiMessageToken = "XVMSIMESSAGE";

        // Environment variables to help with troubleshooting
        public const string CrashCAVar = "CRASH_CA";
        public const string SentryLoggingVar = "SENTRY_LOGGING";
        public const string LaunchDebuggerOnCAVar = "LAUNCH_DEBUGGER_ON_CA";
    }
}
