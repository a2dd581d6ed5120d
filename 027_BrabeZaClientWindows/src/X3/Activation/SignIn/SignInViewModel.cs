/*
 * A view model for signing in with an activation code. It reacts to application state changes
 * coming from its state-driven base. Each state change updates the progress flags and passes the
 * status and its reason on to error handling. SignIn runs the current state's default transition,
 * and a 20-second timer turns on a "slow progress" flag if activation is still running by then.
 * Other actions open web pages or close the screen.
 */
using System;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation.SignIn.Errors;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public class SignInViewModel : SignInViewModelBase, ISignInViewModel
    {
        private readonly ISyncContext _syncContext;
        private readonly IUserWebBrowser _browser;
        private readonly IDialogService _dialogService;
        private readonly IInvalidCodeDialogViewModel _invalidCodeDialog;
        private string _activationCode;
        private bool _isSlowProgress;
        /// <summary>
        /// Matches runs of whitespace so that CleanActivationCode can remove them.
        /// </summary>
        private readonly Regex _codeCleanupRegex = new Regex("\\s+", RegexOptions.Compiled);

        public SignInViewModel(
            ISyncContext syncContext,
            IUserWebBrowser browser,
            IDialogService dialogService,
            IInvalidCodeDialogViewModel invalidCodeDialog,
            INetworkErrorDialogViewModel networkErrorDialog,
            ISettingsService settingsService)
            : base(browser, settingsService, dialogService, invalidCodeDialog, networkErrorDialog)
        {
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _invalidCodeDialog = invalidCodeDialog ?? throw new ArgumentNullException(nameof(invalidCodeDialog));
        }

        public bool IsTransitionToSigninWithLinkScreen { get; set; }

        public string ActivationCode
        {
            get { return _activationCode; }
            set { ViewModelUtils.SetProperty(this, ref _activationCode, value, nameof(ActivationCode)); }
        }

        /// <summary>
        /// This is derived from CurrentState rather than stored, so ActivateCurrentState has to
        /// raise its change notification.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                var state = CurrentState;
                return state != null && state.Status == ApplicationStatus.Activating;
            }
        }

        public bool IsSlowProgress
        {
            get { return _isSlowProgress; }
            set { ViewModelUtils.SetProperty(this, ref _isSlowProgress, value, nameof(IsSlowProgress)); }
        }

        /// <summary>
        /// Blank input gives an empty string. Otherwise all whitespace is removed, so "AB CD\t12"
        /// becomes "ABCD12".
        /// </summary>
        public string CleanActivationCode
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ActivationCode))
                {
                    return "";
                }

                return _codeCleanupRegex.Replace(ActivationCode, "");
            }
        }

        public bool SignInWithToken { get; set; }

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();
            NotifyOfPropertyChange(nameof(IsInProgress));
            // A null state falls back to the enum defaults, so the calls below always receive
            // values.
            var status = CurrentState?.Status ?? default(ApplicationStatus);
            var reason = CurrentState?.StatusParams?.Reason ?? default(ServiceStateChangeReason);
            SetSlowProgress(status);
            CheckForErrorAndShowDialogIfNeeded(status, reason);
        }

        public void SignIn()
        {
            // Ignoring repeated clicks while activating keeps the transition from starting twice.
            if (IsInProgress)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(ActivationCode))
            {
                _dialogService.ShowGenericDialog(_invalidCodeDialog);
                return;
            }

            // A null name selects the state's default transition. It runs against the parent
            // screen.
            CurrentState.GetTransition(null).Execute((IScreen)Parent);
        }

        public void NeedHelpSignInWithKey()
        {
            _browser.OpenUrl(u => u.SignInWithKeyNeedHelp);
        }

        public void SwitchToSignInWithLink()
        {
            // The flag is set before closing, so it is already true when the screen closes.
            // SwitchToSignUp closes without setting it.
            IsTransitionToSigninWithLinkScreen = true;
            this.TryClose();
        }

        public void Dashboard()
        {
            _browser.OpenUrl(urls => urls.Dashboard);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Each activation starts with an empty code and a cleared link flag, so nothing is
            // left over from an earlier visit.
            ActivationCode = null;
            IsTransitionToSigninWithLinkScreen = false;
            await base.OnActivateAsync(cancellationToken);
        }

        public void ResetSlowProgress()
        {
            IsSlowProgress = false;
        }

        private void SetSlowProgress(ApplicationStatus status)
        {
            if (IsActive && status == ApplicationStatus.Activating)
            {
                // This completes the first time CurrentState becomes null or leaves Activating.
                var activationFinished = this.ObserveProperty(x => x.CurrentState)
                    .FirstAsync(x => x == null || x.Status != ApplicationStatus.Activating);

                // If activation ends within 20 s, TakeUntil cancels the timer and the flag stays
                // false.
                Observable.Timer(TimeSpan.FromSeconds(20), _syncContext.DefaultScheduler)
                    .TakeUntil(activationFinished)
                    .Subscribe(_ => IsSlowProgress = true);
                return;
            }

            // Any other status, or an inactive screen, clears the flag at once. This also resets
            // it when activation finishes.
            IsSlowProgress = false;
        }
    }
}
