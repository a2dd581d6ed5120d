/*
 * Tracks whether a newer app build exists by listening to the engine's latest-app stream. Each
 * valid value is compared with this assembly's version, and the result and the offered download
 * address are exposed as properties set through SetProperty. An invalid value clears the flag but
 * leaves the last download address in place.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Common.Logging;
using BrabeZa.Client.EngineProxy.Services.Update;
using BrabeZa.Utils;
using IEngineUpdateService = BrabeZa.Client.EngineProxy.Services.Update.IUpdateService;

namespace BrabeZa.Client.Windows.Managers.Updater {
    public class UpdateService : NotifyPropertyChangedBase, IUpdateService {
        private static readonly ILog Log = LogManager.GetLogger<UpdateService>();

        private bool _newestAvailableVersion;
        private Uri _manuallyDownloadUri;

        public UpdateService(IEngineUpdateService engineUpdateService) {
            if (engineUpdateService == null)
                throw new ArgumentNullException("engineUpdateService");

            // Each emission is handled on its own and the latest one wins, so a later Invalid
            // undoes an earlier true.
            engineUpdateService.LatestApp.Subscribe(x => {
                                                        if (x != LatestApp.Invalid) {
                                                            CompareVersionsForLegacyMode(x.Version, x.Url);
                                                        } else {
                                                            HasAvailableVersion = false;
                                                        }
                                                    });
        }

        public Uri ManuallyDownloadUri {
            get { return _manuallyDownloadUri; }
            private set { this.SetProperty(ref _manuallyDownloadUri, value); }
        }

        public bool HasAvailableVersion {
            get { return _newestAvailableVersion; }
            private set { this.SetProperty(ref _newestAvailableVersion, value); }
        }

        public Version CurrentVersion {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Read from the file's version resource, which can differ from the assembly version
        /// returned by CurrentVersion.
        /// </summary>
        public string FileVersion {
            get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion; }
        }

        private void CompareVersionsForLegacyMode(Version version, Uri newVersionUrl) {
            Log.Debug(string.Format("Checking if version={0} is newer than current", version));

            ManuallyDownloadUri = newVersionUrl;

            if (version > CurrentVersion) {
                Log.Info(string.Format("New version available! {0} by {1}", version, newVersionUrl));
                HasAvailableVersion = true;
            } else {
                HasAvailableVersion = false;
            }
        }
    }
}
