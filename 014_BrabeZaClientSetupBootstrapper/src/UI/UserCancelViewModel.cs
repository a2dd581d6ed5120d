/*
 * Holds the cancel-confirmation screen and the generic dialog base. The cancel screen pauses the
 * bundle when shown and, unless Continue or Close ran, cancels it when closed. DialogScreen<T>
 * records a result for each showing and falls back to a constructor-supplied value when closed
 * without one.
 */
using System;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public class UserCancelViewModel : Screen, IUserCancelViewModel
    {
        private readonly IBundleControl _control;
        private readonly IUserWebBrowser _browser;
        private readonly Model.IAppUrls _urls;
        private readonly IBundleStateService _stateService;
        private bool _executed;

        public UserCancelViewModel(IBundleControl control, IUserWebBrowser browser, Model.IAppUrls urls, IBundleStateService stateService)
        {
            _control = control ?? throw new System.ArgumentNullException(nameof(control));
            _browser = browser ?? throw new System.ArgumentNullException(nameof(browser));
            _urls = urls ?? throw new System.ArgumentNullException(nameof(urls));
            _stateService = stateService;
        }

        public System.Exception Error { get; set; }

        /// <summary>
        /// False when the state service has no action, since a null nullable never equals
        /// Uninstall.
        /// </summary>
        public bool IsUninstalling => _stateService.Action == BundleAction.Uninstall;

        public override void Activate()
        {
            _control.Pause();
            _executed = false;
            base.Activate();
        }

        public override void Deactivate()
        {
            // Closing by any route other than the two commands counts as cancelling.
            if (!_executed)
            {
                _control.Cancel();
            }
            base.Deactivate();
        }

        public DelegateCommand OpenSupportUrl => new DelegateCommand(() => { _browser.OpenUrl(_urls.UserCancelSupport); });

        /// <summary>
        /// _executed is set before Deactivate so that Cancel is not also called; the shell then
        /// sees the bundle as not cancelled and returns to progress.
        /// </summary>
        public DelegateCommand Continue => new DelegateCommand(() => { _control.Continue(); _executed = true; Deactivate(); });

        public DelegateCommand Close => new DelegateCommand(() => { _control.Cancel(); _executed = true; Deactivate(); });
    }

    public class DialogScreen<T> : Screen, IDialogScreen<T>
    {
        private readonly T _deactivateResult;
        private bool _isResultSet;

        public DialogScreen(T deactivateResult)
        {
            _deactivateResult = deactivateResult;
        }

        public T Result { get; private set; }

        public override void Activate()
        {
            base.Activate();
            // Each showing starts with default(T) and no recorded result.
            Result = default(T);
            _isResultSet = false;
        }

        public override void Deactivate()
        {
            if (!_isResultSet)
            {
                // For example, MaintenanceViewModel passes null, so closing without picking an
                // action yields null.
                Result = _deactivateResult;
            }
            base.Deactivate();
        }

        protected void Deactivate(T result)
        {
            Result = result;
            _isResultSet = true;
            Deactivate();
        }
    }
}
