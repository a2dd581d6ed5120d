/*
 * Gives the shell one view model per screen it can show: the progress, maintenance and cancel
 * screens, and each error dialog declared in IErrorViewModels.
 */
using BrabeZa.Client.Setup.Bootstrapper.UI.Errors;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Helpers
{
    public interface IShellScreens
    {
        IProgressViewModel Progress { get; }
        IMaintenanceViewModel Maintenance { get; }
        IUserCancelViewModel Cancel { get; }
        IAlreadyRunningViewModel AlreadyRunning { get; }
        IDowngradeViewModel Downgrade { get; }
        IServiceFailureViewModel ServiceFailure { get; }
        IErrorViewModel Error { get; }
        IRebootRequiredViewModel RebootRequired { get; }
        IOsBuildNotSupportedViewModel OsBuildNotSupported { get; }
        IDisconnectFailedViewModel DisconnectFailed { get; }
        INetworkErrorViewModel NetworkError { get; }
    }
}
