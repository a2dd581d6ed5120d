/*
 * Drives the access-code step of dedicated IP setup: the user types a code twice, and Continue
 * submits it together with the chosen subscription and location. CanContinue keeps the action
 * disabled until both fields are non-empty. Continue then checks the length and the match locally,
 * showing a dialog and stopping if either fails. A code that passes goes through WhileLoading,
 * which owns the shared cancellation source and the IsValidating flag, to
 * IDedicatedIpService.SetUpLocation. HandleActivationResponse closes the screen on success, or
 * shows an error dialog that can open the help page; activation clears both fields, and
 * deactivation cancels any request still running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Services;
using Location = BrabeZa.Client.Engine.Services.Location;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.AccessCode
{
    public class AccessCodeViewModel : Screen, IAccessCodeViewModel
    {
        private readonly IDedicatedIpService _dedicatedIpService;
        private readonly IDialogService _dialogService;
        private readonly IAppUIService _appUiService;
        private readonly IUserWebBrowser _webBrowser;
        private string _accessCode;
        private string _accessCodeRepeat;
        private bool _isValidating;
        /// <summary>
        /// Source for the SetUpLocation call in flight; it is created by WhileLoading, cancelled by
        /// a later WhileLoading call or by deactivation, and null when idle.
        /// </summary>
        private CancellationTokenSource _activationCts;
        /// <summary>
        /// DipSubscriptionId and SelectedLocation are passed to SetUpLocation unchecked, so they
        /// are expected to be set before Continue runs.
        /// </summary>
        public string DipSubscriptionId { get; set; }

        public Location SelectedLocation { get; set; }

        /// <summary>
        /// Caliburn.Micro pairs this guard with Continue by name to enable the action, and both
        /// setters below raise its change notice. Only emptiness is checked here; length and match
        /// are left to ValidateAccessCode.
        /// </summary>
        public bool CanContinue => !string.IsNullOrEmpty(_accessCode) && !string.IsNullOrEmpty(_accessCodeRepeat);

        public bool IsValidating
        {
            get => _isValidating;
            private set => Set(ref _isValidating, value);
        }

        public string AccessCode
        {
            get => _accessCode;
            set
            {
                // Set returns false when the value is unchanged, so CanContinue is announced again
                // only on real edits.
                if (Set(ref _accessCode, value))
                {
                    NotifyOfPropertyChange(() => CanContinue);
                }
            }
        }

        public string AccessCodeRepeat
        {
            get => _accessCodeRepeat;
            set
            {
                if (Set(ref _accessCodeRepeat, value))
                {
                    NotifyOfPropertyChange(() => CanContinue);
                }
            }
        }

        /// <summary>
        /// Fills the localized step template with 2 for both placeholders.
        /// </summary>
        public string CurrentStep { get; } = string.Format(LanguageHelper.ReadKey("dedicatedip.setup.locations.step.text"), 2, 2);

        public AccessCodeViewModel(
            IDedicatedIpService dedicatedIpService,
            IDialogService dialogService,
            IAppUIService appUiService,
            IUserWebBrowser webBrowser)
        {
            _dedicatedIpService = dedicatedIpService;
            _dialogService = dialogService;
            _appUiService = appUiService;
            _webBrowser = webBrowser;
        }

        public async Task Continue()
        {
            // The local checks run first so no request is sent for a code that is too short or was
            // mistyped.
            if (ValidateAccessCode())
            {
                // WhileLoading supplies the cancellation token and clears the busy state even if
                // SetUpLocation throws; the reply is handled only once the await completes.
                HandleActivationResponse(await WhileLoading(async token => await _dedicatedIpService.SetUpLocation(
                    DipSubscriptionId,
                    SelectedLocation,
                    AccessCode,
                    token)));
            }
        }

        private bool ValidateAccessCode()
        {
            // A null, empty or under-12-character code fails: an 11-character code shows the
            // length dialog, while a 12-character one moves on to the match check.
            if (string.IsNullOrEmpty(AccessCode) || AccessCode.Length < 12)
            {
                ShowPasswordLengthErrorDialog();
                return false;
            }

            // The string comparison is ordinal, so codes that differ only in letter case count as
            // a mismatch.
            if (AccessCode != AccessCodeRepeat)
            {
                ShowPassworMismatchErrorDialog();
                return false;
            }

            return true;
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            // Signals the token that was handed to any SetUpLocation call still running when the
            // screen goes away.
            _activationCts?.Cancel();
            _activationCts = null;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Each activation starts with empty fields, which also turns CanContinue false, and
            // with no busy indicator.
            AccessCode = null;
            AccessCodeRepeat = null;

            IsValidating = false;
        }

        private void HandleActivationResponse(SetUpDipLocationReply response)
        {
            // Every failure shows one dialog; a true result means the user picked the button that
            // opens the help error page.
            if (!response.Success)
            {
                switch (response.Error)
                {
                    // This error and any unlisted one both use the general dialog; only Network
                    // gets its own text.
                    case SetUpDipLocationError.SetupLocationsNotDone:
                        if (ShowSetupGeneralErrorDialog())
                        {
                            _webBrowser.OpenUrl(urls => urls.HelpError);
                        }
                        break;

                    case SetUpDipLocationError.Network:
                        if (ShowSetupNetworkErrorDialog())
                        {
                            _webBrowser.OpenUrl(urls => urls.HelpError);
                        }
                        break;

                    default:
                        // Shows general error dialog
                        if (ShowSetupGeneralErrorDialog())
                        {
                            _webBrowser.OpenUrl(urls => urls.HelpError);
                        }
                        break;
                }

                return;
            }
            // Success is the only path that closes the screen.
            this.TryClose();
        }

        private async Task<T> WhileLoading<T>(Func<CancellationToken, Task<T>> action)
        {
            try
            {
                // Any earlier request's token is signalled before a new source replaces it.
                _activationCts?.Cancel();
                _activationCts = new CancellationTokenSource();

                IsValidating = true;

                return await action(_activationCts.Token);
            }
            finally
            {
                // Runs on success, failure and exception alike, returning the view model to the
                // idle state.
                _activationCts = null;
                IsValidating = false;
            }
        }

        private bool ShowSetupNetworkErrorDialog()
        {
            var dialogSettings = new GenericDialogParams
            {
                DialogId = "SetupNetworkErrorDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.network.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.ok.button.text"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.contact.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.save.caption"),
                IsCancelVisible = true
            };

            // The Cancel slot carries the contact button text, so Cancel, not OK, is the answer
            // that leads to the help page.
            return ShowDialogOnUIThread(dialogSettings) == MessageBoxResult.Cancel;
        }

        private bool ShowSetupGeneralErrorDialog()
        {
            var dialogSettings = new GenericDialogParams
            {
                DialogId = "SetupGeneralErrorDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.general.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.ok.button.text"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.contact.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.save.caption"),
                IsCancelVisible = true
            };
            return ShowDialogOnUIThread(dialogSettings) == MessageBoxResult.Cancel;
        }

        private void ShowPasswordLengthErrorDialog()
        {
            var dialogSettings = new GenericDialogParams
            {
                DialogId = "PasswordLengthErrorDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.accesscode.length.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.accesscode.length.ok.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.accesscode.length.caption")
            };

            // The dialog only informs the user; its result is ignored, and the caller returns
            // false.
            ShowDialogOnUIThread(dialogSettings);
        }

        private void ShowPassworMismatchErrorDialog()
        {
            var dialogSettings = new GenericDialogParams
            {
                DialogId = "PasswordMismatchErrorDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.accesscode.mismatch.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.setuplocation.ok.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.accesscode.mismatch.caption")
            };
            ShowDialogOnUIThread(dialogSettings);
        }

        private MessageBoxResult ShowDialogOnUIThread(GenericDialogParams dialogParams)
        {
            // RunOnUI runs the dialog on the UI thread and passes back Item1 of
            // ShowGenericDialog's tuple, which is the button result the callers compare.
            return _appUiService.RunOnUI(
                () => _dialogService.ShowGenericDialog(dialogParams).Item1
            );
        }
    }
}
