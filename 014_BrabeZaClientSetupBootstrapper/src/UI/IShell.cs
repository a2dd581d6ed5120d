/*
 * Contracts between the bundle model and its UI. IShell is what the model calls to show progress,
 * choices and errors, and IShellViewModel adds the screen life cycle to it. IUserInterface runs
 * the UI, and the view model interfaces carry progress and maintenance state.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    /// <summary>
    /// Answers of the disconnect-failure dialog; SilentShell returns None.
    /// </summary>
    public enum DisconnectFailedResult
    {
        None,
        Retry,
        Reboot,
        Ignore,
    }

    /// <summary>
    /// The screens the bundle shows; each Show* of a dialog blocks until the user decides.
    /// </summary>
    public interface IShell
    {
        void ShowProgress(BundleAction? action = null);
        void UpdateProgress(int percents);
        void SetProgressType(ProgressType type);
        /// <summary>
        /// Nullable, and SilentShell answers null.
        /// </summary>
        MaintenanceAction? ShowMaintenance();
        ErrorAction ShowAlreadyRunning();
        void ShowDowngrade();
        ErrorAction ShowServiceFailure();
        ErrorAction ShowRebootRequired();
        ErrorAction ShowOsBuildNotSupported();
        DisconnectFailedResult ShowDisconnectFailed();
        ErrorAction ShowNetworkError();
        /// <summary>
        /// ErrorHandler passes a null message for engine codes and the exception message for
        /// exceptions.
        /// </summary>
        ErrorAction ShowError(string message, int? errorCode = null);
        void Deactivate();
    }

    public interface IShellViewModel : IShell, IScreen
    {
    }

    public interface IUserInterface
    {
        void Run();
    }

    public interface IProgressViewModel : IScreen
    {
        BundleAction Action { get; set; }
        int Progress { get; set; }
        bool IsVcRedist { get; set; }
        bool IsNetCore { get; set; }
    }

    public interface IMaintenanceViewModel : IDialogScreen<MaintenanceAction?>
    {
    }

    public interface IUserCancelViewModel : IScreen
    {
    }
}
