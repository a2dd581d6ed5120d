/*
 * Drives the installer window as a conductor over the shared screens. The Show methods activate a
 * screen; for dialogs they block the calling thread until that screen deactivates, then return its
 * result. Closing during progress is redirected to the cancel screen. When that screen closes, the
 * shell either shuts down or resumes progress, depending on whether the bundle was cancelled.
 */
using System;
using System.Threading;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;
using BrabeZa.Client.Setup.Bootstrapper.UI.Helpers;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public class ShellViewModel : Conductor, IShellViewModel
    {
        private readonly IShellScreens _screens;
        private readonly IBundleControl _control;
        private readonly IBundleStateService _stateService;

        public ShellViewModel(IShellScreens screens, IBundleControl control, IBundleStateService stateService)
        {
            _screens = screens ?? throw new System.ArgumentNullException(nameof(screens));
            _control = control ?? throw new System.ArgumentNullException(nameof(control));
            _stateService = stateService  ?? throw new ArgumentNullException(nameof(stateService));
        }

        public override void Deactivate()
        {
            // Closing while Progress is active does not close the shell; it swaps in the cancel
            // screen, which pauses the bundle.
            if (ActiveScreen is IProgressViewModel)
            {
                ActivateScreen(_screens.Cancel);
            }
            else
            {
                base.Deactivate();
            }
        }

        public override void DeactivateScreen(IScreen item)
        {
            // Runs the base first so ActiveScreen is already null; a later Deactivate then reaches
            // base.Deactivate instead of looping back to the cancel screen.
            base.DeactivateScreen(item);
            if (item is IUserCancelViewModel)
            {
                if (_control.IsCancelled)
                {
                    Deactivate();
                }
                else
                {
                    ActivateScreen(_screens.Progress);
                }
            }
        }

        public void ShowProgress(BundleAction? action = null)
        {
            if (action != null) _screens.Progress.Action = action.Value;
            ActivateScreen(_screens.Progress);
        }

        public void UpdateProgress(int percents)
        {
            _screens.Progress.Progress = percents;
        }

        public void SetProgressType(ProgressType type)
        {
            // Both flags are written every time, so at most one is true. VcRedist gives true/false
            // and NetCore gives false/true; any other type clears both, so IsPrerequisite becomes
            // false.
            _screens.Progress.IsVcRedist = type == ProgressType.VcRedist;
            _screens.Progress.IsNetCore = type == ProgressType.NetCore;
        }

        public MaintenanceAction? ShowMaintenance()
        {
            return ShowDialogScreen(_screens.Maintenance);
        }

        public ErrorAction ShowAlreadyRunning()
        {
            return ShowDialogScreen(_screens.AlreadyRunning);
        }

        public void ShowDowngrade()
        {
            // The dialog's result is discarded; the call only waits until the screen closes.
            ShowDialogScreen<object>(_screens.Downgrade);
        }

        public ErrorAction ShowServiceFailure()
        {
            return ShowDialogScreen(_screens.ServiceFailure);
        }

        public ErrorAction ShowRebootRequired()
        {
            return ShowDialogScreen(_screens.RebootRequired);
        }

        public ErrorAction ShowOsBuildNotSupported()
        {
            return ShowDialogScreen(_screens.OsBuildNotSupported);
        }

        public DisconnectFailedResult ShowDisconnectFailed()
        {
            var screen = _screens.DisconnectFailed;
            // Action is nullable, and .Value throws InvalidOperationException if the state service
            // has none yet.
            screen.Action = _stateService.Action.Value;
            return ShowDialogScreen(screen);
        }

        public ErrorAction ShowNetworkError()
        {
            return ShowDialogScreen(_screens.NetworkError);
        }

        public ErrorAction ShowError(string message, int? errorCode = null)
        {
            var screen = _screens.Error;
            screen.Message = message;
            screen.Code = errorCode;
            return ShowDialogScreen(screen);
        }

        private TResult ShowDialogScreen<TResult>(IDialogScreen<TResult> dialog)
        {
            var completion = new ManualResetEvent(false);
            void Handler(object s, System.EventArgs e) { completion.Set(); };

            // Subscribing before ActivateScreen means the signal is not missed if the dialog
            // closes during activation.
            dialog.Deactivated += Handler;
            ActivateScreen(dialog);
            try
            {
                // Blocks the calling thread until the dialog deactivates. Result is read
                // afterwards, and DialogScreen assigns it before running base Deactivate.
                completion.WaitOne();
                return dialog.Result;
            }
            finally
            {
                // Keeps the shared screen from signalling this call's event on later showings.
                dialog.Deactivated -= Handler;
            }
        }
    }
}
