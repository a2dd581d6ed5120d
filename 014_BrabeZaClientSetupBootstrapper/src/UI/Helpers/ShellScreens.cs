/*
 * Bundles one instance of each screen view model the shell can show, injected once and exposed
 * through read-only properties. The same instances are handed out every time, so state set on them
 * persists between showings. ShellViewModel writes Message and Code into Error and Action into
 * DisconnectFailed before showing them, and Progress keeps its action and percentage while the
 * cancel screen is shown in between.
 */
using BrabeZa.Client.Setup.Bootstrapper.UI.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Helpers;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Helpers
{
    public class ShellScreens : IShellScreens
    {
        public ShellScreens(IProgressViewModel progress, IMaintenanceViewModel maintenance, IUserCancelViewModel cancel,
            IAlreadyRunningViewModel alreadyRunning, IDowngradeViewModel downgrade, IServiceFailureViewModel serviceFailure, IErrorViewModel error,
            IRebootRequiredViewModel rebootRequired, IOsBuildNotSupportedViewModel osBuildNotSupported, IDisconnectFailedViewModel disconnectFailed, INetworkErrorViewModel networkError)
        {
            // Every dependency is required; a null one throws ArgumentNullException naming that
            // parameter, so no property is null after construction.
            Progress = progress ?? throw new System.ArgumentNullException(nameof(progress));
            Maintenance = maintenance ?? throw new System.ArgumentNullException(nameof(maintenance));
            Cancel = cancel ?? throw new System.ArgumentNullException(nameof(cancel));
            
            AlreadyRunning = alreadyRunning ?? throw new System.ArgumentNullException(nameof(alreadyRunning));
            Downgrade = downgrade ?? throw new System.ArgumentNullException(nameof(downgrade));
            ServiceFailure = serviceFailure ?? throw new System.ArgumentNullException(nameof(serviceFailure));
            Error = error ?? throw new System.ArgumentNullException(nameof(error));
            RebootRequired = rebootRequired ?? throw new System.ArgumentNullException(nameof(rebootRequired));
            OsBuildNotSupported = osBuildNotSupported ?? throw new System.ArgumentNullException(nameof(osBuildNotSupported));
            DisconnectFailed = disconnectFailed ?? throw new System.ArgumentNullException(nameof(disconnectFailed));
            NetworkError = networkError ?? throw new System.ArgumentNullException(nameof(networkError));
        }

        public IProgressViewModel Progress { get; }

        public IMaintenanceViewModel Maintenance { get; }

        /// <summary>
        /// Shown when the user tries to close during progress; once it closes, ShellViewModel
        /// returns to Progress or shuts down depending on the bundle's cancel state.
        /// </summary>
        public IUserCancelViewModel Cancel { get; }

        public IAlreadyRunningViewModel AlreadyRunning { get; }

        public IDowngradeViewModel Downgrade { get; }

        public IServiceFailureViewModel ServiceFailure { get; }

        public IErrorViewModel Error { get; }

        public IRebootRequiredViewModel RebootRequired { get; }

        public IOsBuildNotSupportedViewModel OsBuildNotSupported { get; }

        public IDisconnectFailedViewModel DisconnectFailed { get; }

        public INetworkErrorViewModel NetworkError { get; }
    }
}
