/*
 * An immutable snapshot of three update flags, each set once through the constructor.
 */
namespace BrabeZa.Client.Utils.NamedPipes
{
    public class UpdaterStatus
    {
        public UpdaterStatus(bool availableUpdate, bool downloadedUpdate, bool legacyMode)
        {
            AvailableUpdate = availableUpdate;
            DownloadedUpdate = downloadedUpdate;
            LegacyMode = legacyMode;
        }

        public bool AvailableUpdate { get; }

        public bool DownloadedUpdate { get; }

        public bool LegacyMode { get; }

        /// <summary>
        /// Gives one line such as "AvailableUpdate = True DownloadedUpdate = False LegacyMode =
        /// False", since a bool formats as True or False.
        /// </summary>
        public override string ToString()
        {
            return $"AvailableUpdate = {AvailableUpdate} DownloadedUpdate = {DownloadedUpdate} " +
                   $"LegacyMode = {LegacyMode}";
        }
    }
}
