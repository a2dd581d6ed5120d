/*
 * Contract for reading and writing persisted user settings, including crash id, language, hint
 * flags, upgrade state and recent connection times.
 */
using System.Collections.Specialized;

namespace BrabeZa.Client.Windows.Framework
{
    public interface ISettingsService
    {
        string CrashUserId { get; set; }
        string LastRunVersion { get; set; }
        bool IsBrowserExtensionNotificationClosed { get; set; }
        double BOBScreenWidth { get; set; }
        bool HasPreConnectionHintBeenShown { get; set; }
        bool HasPostConnectionHintBeenShown { get; set; }
        /// <summary>
        /// Durations in whole seconds as invariant-culture strings, as RecordConnectionTimeInfo
        /// writes them.
        /// </summary>
        StringCollection ConnectionTimeInfo { get; set; }
        string CurrentLanguage { get; set; }
        bool IsFirstRunningAfterUpgrade { get; set; }
        bool DidUserSeeTheWeakProtocolMessage { get; set; }
        void Upgrade();
        bool IsUpgraded { get; }
        bool IsFirstRun { get; }
    }
}
