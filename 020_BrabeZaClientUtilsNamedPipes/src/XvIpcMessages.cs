/*
 * Groups message-name string constants in one static class, and each value is spelled exactly like
 * its field name.
 */
namespace BrabeZa.Client.Utils.NamedPipes
{
    public static class XvIpcMessages
    {
        /// <summary>
        /// Because these are const fields, their values are compiled into every assembly that uses
        /// them, so a changed value needs those assemblies rebuilt too.
        /// </summary>
        public const string GetStatus = "GetStatus";

        public const string GetAutoUpdate = "GetAutoUpdate";
        public const string SetAutoUpdate = "SetAutoUpdate";

        public const string DownloadAndInstall = "DownloadAndInstall";
        public const string InstallSilently = "InstallSilently";
        public const string InstallWithUi = "InstallWithUi";
        public const string ForceUpdate = "ForceUpdate";

        public const string StatusChanged = "StatusChanged";
        public const string DownloadProgress = "DownloadProgress";
        public const string DownloadSuccess = "DownloadSuccess";
        public const string DownloadFailed = "DownloadFailed";
        public const string InstallStarted = "InstallStarted";
        public const string InstallFailed = "InstallFailed";
    }
}
