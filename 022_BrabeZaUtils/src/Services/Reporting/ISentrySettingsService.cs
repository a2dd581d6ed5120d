/*
 * Supplies what error reporting needs: an enabled switch, the DSN, the OS and app languages, app
 * name and version, OS bitness, internal logging and a user id.
 */
using System;

namespace BrabeZa.Utils.Services.Reporting
{
    public interface ISentrySettingsService
    {
        bool Enabled { get; }
        string Dsn { get; }
        string OsLanguage { get; }
        string AppLanguage { get; }
        Version AppVersion { get; }
        string AppName { get; }
        bool Is64BitOs { get; }
        bool InternalLogging { get; }
        string GetUserId();
    }
}
