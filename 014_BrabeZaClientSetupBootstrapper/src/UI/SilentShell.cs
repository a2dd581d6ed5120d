/*
 * Used when nothing may be shown. Progress is only logged, while SetProgressType and Deactivate do
 * nothing. Every dialog goes through Dialog, which logs a warning and returns a fixed answer. None
 * of these answers is Retry, Reboot or Report, so ErrorHandler passes ErrorAction.None back to its
 * callers.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    /// <summary>
    /// The shell of a quiet (None/Embedded display) run: nothing is shown; each dialog is logged and
    /// answered as if the user closed it.
    /// </summary>
    public class SilentShell : IShell
    {
        private readonly ILog _log;

        public SilentShell(ILog log = null)
        {
            _log = log ?? NoOpLog.Instance;
        }

        public void ShowProgress(BundleAction? action = null)
        {
            if (action != null) _log.Info($"Silent: {action}");
        }

        public void UpdateProgress(int percents)
        {
            _log.Debug($"Silent: progress {percents}%");
        }

        public void SetProgressType(ProgressType type)
        {
        }

        public MaintenanceAction? ShowMaintenance() => Dialog<MaintenanceAction?>("Maintenance", null);

        public ErrorAction ShowAlreadyRunning() => Dialog("AlreadyRunning", ErrorAction.None);

        /// <summary>
        /// T is spelled out here and for the maintenance answer because a null argument leaves
        /// nothing to infer it from. The enum answers let the compiler infer T.
        /// </summary>
        public void ShowDowngrade() => Dialog<object>("Downgrade", null);

        public ErrorAction ShowServiceFailure() => Dialog("ServiceFailure", ErrorAction.None);

        public ErrorAction ShowRebootRequired() => Dialog("RebootRequired", ErrorAction.None);

        public ErrorAction ShowOsBuildNotSupported() => Dialog("OsBuildNotSupported", ErrorAction.None);

        public DisconnectFailedResult ShowDisconnectFailed() => Dialog("DisconnectFailed", DisconnectFailedResult.None);

        public ErrorAction ShowNetworkError() => Dialog("NetworkError", ErrorAction.None);

        public ErrorAction ShowError(string message, int? errorCode = null)
        {
            // The message and code are folded into the logged dialog name. For example, message
            // "Disk full" with code 5 gives Error "Disk full" code 0x5, and a null message prints
            // as empty quotes.
            return Dialog($"Error \"{message}\" code {(errorCode == null ? "none" : $"0x{errorCode:X}")}", ErrorAction.None);
        }

        public void Deactivate()
        {
        }

        private T Dialog<T>(string name, T result)
        {
            // A null answer is printed as the word null, since ToString cannot be called on it.
            // For enum answers the check is always false.
            _log.Warn($"Silent: dialog {name} not shown, answered {(result == null ? "null" : result.ToString())}");
            return result;
        }
    }

    /// <summary>
    /// Run returns at once, so no window is created in a quiet run.
    /// </summary>
    public class SilentUserInterface : IUserInterface
    {
        public void Run()
        {
        }
    }
}
