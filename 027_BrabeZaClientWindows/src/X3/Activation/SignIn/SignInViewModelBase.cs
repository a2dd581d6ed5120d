/*
 * Shared base for sign-in view models. The constructor checks and stores its browser, settings and
 * dialog dependencies. The rest exposes sign-up availability, a code-validity flag, browser and
 * close actions, and a way to reset the state machine.
 */
using Caliburn.Micro;
using System;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation.SignIn.Errors;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public partial class SignInViewModelBase : StateDrivenViewModelBase, ISignInViewModelBase
    {
        private readonly ISettingsService _settingsService;
        private readonly IUserWebBrowser _browser;
        private readonly IDialogService _dialogService;
        private readonly IInvalidCodeDialogViewModel _invalidCodeDialog;
        private readonly INetworkErrorDialogViewModel _networkErrorDialog;
        /// <summary>
        /// This starts as true, so no invalid-code indication shows before any check has run.
        /// </summary>
        private bool _isCodeValid = true;

        public SignInViewModelBase(
            IUserWebBrowser browser,
            ISettingsService settingsService,
            IDialogService dialogService,
            IInvalidCodeDialogViewModel invalidCodeDialog,
            INetworkErrorDialogViewModel networkErrorDialog)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _invalidCodeDialog = invalidCodeDialog ?? throw new ArgumentNullException(nameof(invalidCodeDialog));
            _networkErrorDialog = networkErrorDialog ?? throw new ArgumentNullException(nameof(networkErrorDialog));
        }

        public bool CanSignUp
        {
            // The OEM setting is read each time the property is asked for, and no change
            // notification is raised when it changes.
            get { return _settingsService.Oem.CanActivateFreeTrial; }
        }

        public bool IsCodeValid
        {
            get { return _isCodeValid; }
            set { ViewModelUtils.SetProperty(this, ref _isCodeValid, value, nameof(IsCodeValid)); }
        }

        public void BuySubscription()
        {
            _browser.OpenUrl(u => u.NotActivatedBuyASubscription);
        }

        public void SwitchToSignUp()
        {
            // This only closes the screen, and sets no flag of its own.
            this.TryClose();
        }

        private void ResetState()
        {
            // The ?. makes this do nothing when the current state has no "Reset" transition.
            CurrentState.GetTransition("Reset")?.Execute(this);
        }
    }
}
