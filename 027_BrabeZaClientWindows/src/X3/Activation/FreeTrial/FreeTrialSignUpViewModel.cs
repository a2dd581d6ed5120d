/*
 * Drives the free-trial sign-up screen from the application state machine. Each time a new state
 * is activated, ActivateCurrentState refreshes the progress flags and clears the email after
 * activation. While the screen is active, it also routes activation errors and trial expiry to
 * ShowError. SignUp checks only that an email was typed, then fires the current state's default
 * transition on the parent screen, so connecting and its outcome arrive later as new states. A
 * 20-second timer, started on entering Connecting, sets IsSlowProgress unless the state leaves
 * Connecting first. The error-dialog helpers all go through ShowFreeTrialErrorDialog, which puts
 * the reason on the dialog before showing it modally.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows;

using Caliburn.Micro;

using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public partial class FreeTrialSignUpViewModel : StateDrivenViewModelBase, IFreeTrialSignUpViewModel
    {
        private readonly ISyncContext _syncContext;
        private readonly IUserWebBrowser _browser;
        private readonly IDialogService _dialogService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly IActivationService _activationService;
        private readonly ISettingsService _settingsService;
        private readonly IHasSubscriptionDialogViewModel _hasSubscriptionDialog;
        private readonly IFreeTrialExpiredDialogViewModel _freeTrialExpiredDialog;
        private readonly IFreeTrialRejectedDialogViewModel _freeTrialRejectedDialog;
        private readonly IUnableToActivateDialogViewModel _unableToActivateDialog;
        private readonly IInvalidEmailDialogViewModel _invalidEmailDialog;

        private string _email;
        private bool _isSlowProgress;

        private readonly Regex _emailValidationRegex = new Regex(
            @"^\S+@\S+\.\S{2,}$", RegexOptions.Compiled);

        public FreeTrialSignUpViewModel(
            ISyncContext syncContext,
            IUserWebBrowser browser,
            IDialogService dialogService,
            ISubscriptionService subscriptionService,
            IActivationService activationService,
            ISettingsService settingsService,
            IHasSubscriptionDialogViewModel hasSubscriptionDialog,
            IFreeTrialExpiredDialogViewModel freeTrialExpiredDialog,
            IFreeTrialRejectedDialogViewModel freeTrialRejectedDialog,
            IUnableToActivateDialogViewModel unableToActivateDialog,
            IInvalidEmailDialogViewModel invalidEmailDialog)
        {
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _subscriptionService =
                subscriptionService ?? throw new ArgumentNullException(nameof(subscriptionService));
            _activationService = activationService ?? throw new ArgumentNullException(nameof(activationService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _hasSubscriptionDialog =
                hasSubscriptionDialog ?? throw new ArgumentNullException(nameof(hasSubscriptionDialog));
            _freeTrialExpiredDialog =
                freeTrialExpiredDialog ?? throw new ArgumentNullException(nameof(freeTrialExpiredDialog));
            _freeTrialRejectedDialog =
                freeTrialRejectedDialog ?? throw new ArgumentNullException(nameof(freeTrialRejectedDialog));
            _unableToActivateDialog =
                unableToActivateDialog ?? throw new ArgumentNullException(nameof(unableToActivateDialog));
            _invalidEmailDialog = invalidEmailDialog;
        }

        // State-driven view model

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();

            // IsInProgress is computed from CurrentState and has no setter, so its change has to
            // be raised by hand every time a new state is activated.
            this.NotifyOfPropertyChange("IsInProgress");

            // A missing state or missing status parameters fall back to Unknown, so the checks
            // below always compare real values rather than null.
            var status = CurrentState?.Status ?? ApplicationStatus.Unknown;
            var reason = CurrentState?.StatusParams?.Reason ?? ServiceStateChangeReason.Unknown;

            // Runs on every state activation, so each entry into Connecting starts a new
            // slow-progress timer and any other status clears the flag.
            SetSlowProgress(status);

            if (status == ApplicationStatus.Activated)
            {
                // After activation succeeds, the typed address is cleared from the bound field.
                Email = null;
            }

            // Errors are only surfaced while this screen is active, so an error state that arrives
            // while it is inactive shows no dialog here.
            if (IsActive && status.IsOneOf(ApplicationStatus.ActivationError, ApplicationStatus.FreeTrialExpired))
            {
                ShowError(status, reason);
            }
        }

        // Bound properties

        public string FreeTrialPeriod
        {
            get
            {
                // Non-OEM builds bind an empty string, so no trial length is displayed; OEM builds
                // show the configured period as text.
                if (!_settingsService.Oem.IsOem)
                {
                    return string.Empty;
                }

                return _settingsService.Oem.FreeTrialPeriod.ToString();
            }
        }

        public string Email
        {
            get => _email;
            set => this.SetProperty(ref _email, value);
        }

        public bool IsInProgress => CurrentState?.Status == ApplicationStatus.Connecting;

        public bool IsEmailValid
        {
            // A null Email counts as invalid without running the regex.
            get => Email != null && _emailValidationRegex.IsMatch(Email);
        }

        public bool IsSlowProgress
        {
            get => _isSlowProgress;
            set => this.SetProperty(ref _isSlowProgress, value);
        }

        // Operations

        public void OpenTermsOfService()
        {
            _browser.OpenUrl(x => x.TermsOfService);
        }

        public void OpenPrivacyPolicy()
        {
            _browser.OpenUrl(x => x.PrivacyPolicy);
        }

        public void SignUp()
        {
            // Ignores repeated clicks while a connection attempt is running.
            if (IsInProgress)
            {
                return;
            }

            // Empty or whitespace-only input shows the invalid-email dialog with an Unknown reason
            // and does not touch the state machine.
            if (String.IsNullOrWhiteSpace(Email))
            {
                ShowFreeTrialErrorDialog(_invalidEmailDialog, ServiceStateChangeReason.Unknown);
                return;
            }

            // The current state's default transition carries out the sign-up. It runs against
            // Parent, and the cast throws if Parent is not an IScreen.
            var transition = CurrentState.GetTransition();
            transition.Execute((IScreen)Parent);
        }

        public void SignIn()
        {
            // Closes this screen through Caliburn's TryClose instead of signing up.
            this.TryClose();
        }

        // Misc

        public void ResetSlow()
        {
            // Lets the view clear the slow-progress hint without waiting for a state change.
            IsSlowProgress = false;
        }

        private void SetSlowProgress(ApplicationStatus status)
        {
            if (IsActive && status == ApplicationStatus.Connecting)
            {
                // After 20 seconds on the default scheduler, IsSlowProgress becomes true, unless
                // CurrentState first changes to a status other than Connecting, which ends the
                // timer through TakeUntil. For example, leaving Connecting after 5 seconds means
                // the hint never appears.
                Observable
                    .Timer(TimeSpan.FromSeconds(20), _syncContext.DefaultScheduler)
                    .TakeUntil(
                        this.ObserveProperty(x => x.CurrentState)
                            .FirstAsync(x => x?.Status != ApplicationStatus.Connecting))
                    .Subscribe((_) =>
                    {
                        IsSlowProgress = true;
                    });
            }
            else
            {
                // A status other than Connecting, or an inactive screen, clears the hint at once.
                IsSlowProgress = false;
            }
        }

        // Error dialogs

        private void ShowHasSubscription(ServiceStateChangeReason reason, out bool closing)
        {
            var result = ShowFreeTrialErrorDialog(_hasSubscriptionDialog, reason);
            // Only an explicit true counts as confirmation; false and null both take the else
            // branch.
            if (result == true)
            {
                // Runs the Reset transition, if the current state has one, before the screen is
                // closed.
                ResetState();
                this.TryClose();
                closing = true;
            }
            else
            {
                // Declining clears the email so a different address can be entered.
                Email = null;
                closing = false;
            }
        }

        private void ShowFreeTrialExpired(ServiceStateChangeReason reason)
        {
            var result = ShowFreeTrialErrorDialog(_freeTrialExpiredDialog, reason);
            if (result == true)
            {
                // The configured URL is a format template whose {0} slot receives the email; a
                // null email is formatted as an empty string.
                _browser.OpenUrl(x => new Uri(String.Format(x.FreeTrialRejectedAlreadyHad.ToString(), Email)));
            }
            else
            {
                Email = null;
            }
        }

        private void ShowFreeTrialRejected(ServiceStateChangeReason reason)
        {
            var result = ShowFreeTrialErrorDialog(_freeTrialRejectedDialog, reason);
            if (result == true)
            {
                // The email is placed into the rejected-trial URL template the same way; a null
                // email is formatted as empty.
                _browser.OpenUrl(x => new Uri(String.Format(x.FreeTrialRejected.ToString(), Email)));
            }
            else
            {
                Email = null;
            }
        }

        private bool? ShowFreeTrialErrorDialog(IFreeTrialErrorDialogViewModelBase dialog, ServiceStateChangeReason reason)
        {
            // Reason is set before the modal call so the dialog can show it. The nullable result
            // is passed straight back to the caller.
            dialog.Reason = reason;
            return _dialogService.ShowGenericDialog(dialog);
        }

        // State machine operations

        private void ResetState()
        {
            // A state may have no Reset transition; then GetTransition returns null and nothing is
            // executed.
            var transition = CurrentState.GetTransition("Reset");
            transition?.Execute(this);
        }
    }
}
