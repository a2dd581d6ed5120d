/*
 * Unlocks a dedicated IP subscription with an access code the user enters. Each activation clears
 * the code, the error and the validation flag. Unlock sends SubscriptionId and AccessCode to the
 * service and closes with true on success. Otherwise it shows a localized error and stays open,
 * or, for an unknown error, it sets IsUnknownError and closes with false. While a request runs,
 * IsValidating disables both Unlock and Cancel. Cancel first shows the forgot-code dialog instead
 * of closing.
 */
using Caliburn.Micro;
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock
{
    public class UnlockViewModel : GenericDialogViewModelBase, IUnlockViewModel
    {
        private readonly IDialogService _dialogService;
        private readonly IForgotViewModel _forgotViewModel;
        private readonly IDedicatedIpService _dedicatedIpService;

        private string _accessCode;
        private string _errorMessage;

        private bool _isValidating;

        public string AccessCode
        {
            get => _accessCode;
            set
            {
                if (Set(ref _accessCode, value))
                {
                    NotifyOfPropertyChange(nameof(AccessCode));
                    NotifyOfPropertyChange(nameof(CanUnlock));
                }
            }
        }

        /// <summary>
        /// Must be set before Unlock is called, since it is sent to the service with the code.
        /// </summary>
        public string SubscriptionId { get; set; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                if (Set(ref _errorMessage, value))
                {
                    NotifyOfPropertyChange(nameof(ErrorMessage));
                }
            }
        }

        public bool IsValidating
        {
            get => _isValidating;

            set
            {
                // CanUnlock and CanCancel both derive from IsValidating, so all three are raised
                // together.
                if (Set(ref _isValidating, value))
                {
                    NotifyOfPropertyChange(nameof(IsValidating));
                    NotifyOfPropertyChange(nameof(CanUnlock));
                    NotifyOfPropertyChange(nameof(CanCancel));
                }
            }
        }

        public bool CanCancel => !IsValidating;
        /// <summary>
        /// A null or empty code, or a request in flight, keeps Unlock disabled.
        /// </summary>
        public bool CanUnlock => !string.IsNullOrEmpty(AccessCode) && !IsValidating;
        public bool IsUnknownError { get; private set; }

        public UnlockViewModel(IDialogService dialogService, IForgotViewModel forgotViewModel, IDedicatedIpService dedicatedIpService, IPreferencesService prefs) : base(prefs)
        {
            _dialogService = dialogService;
            _forgotViewModel = forgotViewModel;
            _dedicatedIpService = dedicatedIpService;
        }

        public UnlockViewModel(IDialogService dialogService, IForgotViewModel forgotViewModel, IDedicatedIpService dedicatedIpService, IPreferencesService prefs, bool allowSaveResult, bool saveOnCancel) : base(prefs, allowSaveResult, saveOnCancel)
        {
            _dialogService = dialogService;
            _forgotViewModel = forgotViewModel;
            _dedicatedIpService = dedicatedIpService;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            AccessCode = null;
            IsValidating = false;
            ErrorMessage = string.Empty;
        }

        public async Task Unlock()
        {
            try
            {
                IsValidating = true;
                // Clears the previous failure's text while the new request runs.
                ErrorMessage = string.Empty;

                var reply = await _dedicatedIpService.Unlock(SubscriptionId, AccessCode);

                if (reply.Success)
                {
                    // A true result tells the caller the subscription was unlocked.
                    this.TryClose(true);
                    return;
                }

                switch (reply.Error)
                {
                    case UnlockDipReplyError.InvalidAccessCode:
                        ErrorMessage = LanguageHelper.ReadKey("dedicatedip.errors.access.code.invalid.message.text");
                        break;
                    case UnlockDipReplyError.NetworkError:
                        ErrorMessage = LanguageHelper.ReadKey("dedicatedip.errors.access.code.network.error.message.text");
                        break;
                    case UnlockDipReplyError.UnknownError:
                        // This error is not shown here. The flag lets the caller tell this close
                        // apart from a cancel, which also closes with false.
                        IsUnknownError = true;
                        this.TryClose(false);
                        break;
                    default:
                        // Any other error value falls back to a general localized message.
                        ErrorMessage = ErrorMessage = LanguageHelper.ReadKey("dedicatedip.errors.access.general.error.message.text");
                        break;
                }
            }
            finally
            {
                // Runs after success, after failure and after an exception from the service, so
                // the buttons are re-enabled. Exceptions still propagate to the caller.
                IsValidating = false;
            }
        }

        public override void Cancel()
        {
            // Only a true result from the forgot-code dialog closes this dialog with false. Any
            // other result leaves the user here to try again.
            var result = _dialogService.ShowGenericDialog(_forgotViewModel);

            if (result == true)
            {
                this.TryClose(false);
            }
        }
    }
}
