/*
 * Drives the sign-in-by-email-link screen: it validates the entered address, asks the activation
 * service to send a link, and on a valid token starts the poller that waits for that token to
 * activate. The send races a 30-second delay, and a timeout, a valid token and each server error
 * state lead to a different UI state or dialog. Poller timeout and error events arrive through the
 * event aggregator, which the constructor subscribes to, and are acted on only while the screen is
 * active. SwitchToSignInWithKey stops polling, marks the transition and closes the screen, and
 * ResetUI restores the starting field values.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation.SignIn;
using BrabeZa.Client.Windows.X3.Activation.SignIn.Errors;
using BrabeZa.Client.Windows.X3.Activation.SignInLink.Errors;
using BrabeZa.Client.Windows.X3.Activation.SignInLink.Events;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Utils;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink;

public class SignInLinkViewModel : SignInViewModelBase, ISignInLinkViewModel, IStateDriven, IHandle<SignInLinkPollerTimeoutEvent>, IHandle<SignInLinkPollerUnknownError>
{
    private static readonly ILog Log = LogManager.GetLogger<SignInLinkViewModel>();

    private readonly IApplicationCoreService _applicationCoreService;
    private readonly IActivationService _activationService;
    private readonly IUserWebBrowser _browser;
    private readonly ISyncContext _syncContext;
    private readonly IDialogService _dialogService;
    private readonly IEventAggregator _eventAggregator;
    private readonly ISignInLinkPoller _signInLinkPoller;
    private readonly ISignInLinkTimeoutDialogViewModel _signInLinkTimeoutDialog;
    private readonly ISignInLinkCheckConnectionDialogViewModel _signInLinkCheckConnectionDialog;
    private readonly ISignInLinkBusinessUserDialogViewModel _signInLinkBusinessUserDialog;
    private readonly ISignInLinkUseActivationCodeDialogViewModel _signInLinkUseActivationCodeDialog;
    private readonly ISignInLinkTryAgainViewModel _signInLinkTryAgain;


    private readonly Regex _emailValidationRegex = new Regex(@"^\S+@\S+\.\S{2,}$", RegexOptions.Compiled);

    /// <summary>
    /// Starts true so no validation error shows before the first send attempt.
    /// </summary>
    private bool _isEmailValid = true;
    private string _email;
    private string _emailSent;
    private bool _isBusy;
    private SignInLinkUIState _uiState;

    public SignInLinkViewModel(
        IApplicationCoreService applicationCoreService,
        IActivationService activationService,
        IUserWebBrowser browser,
        ISettingsService settingsService,
        ISyncContext syncContext,
        IEventAggregator eventAggregator,
        IDialogService dialogService,
        ISignInLinkPoller signInLinkPoller,
        ISignInLinkTimeoutDialogViewModel signInLinkTimeoutDialog,
        ISignInLinkCheckConnectionDialogViewModel signInLinkCheckConnectionDialog,
        ISignInLinkBusinessUserDialogViewModel signInLinkBusinessUserDialog,
        IInvalidCodeDialogViewModel invalidCodeDialog,
        INetworkErrorDialogViewModel networkErrorDialog,
        ISignInLinkUseActivationCodeDialogViewModel signInLinkUseActivationCodeDialog,
        ISignInLinkTryAgainViewModel signInLinkTryAgain)
        : base(browser, settingsService, dialogService, invalidCodeDialog, networkErrorDialog)
    {
        _applicationCoreService = applicationCoreService ?? throw new ArgumentNullException(nameof(applicationCoreService));
        _activationService = activationService ?? throw new ArgumentNullException(nameof(activationService));
        _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
        _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        _signInLinkPoller = signInLinkPoller ?? throw new ArgumentNullException(nameof(signInLinkPoller));
        _signInLinkTimeoutDialog = signInLinkTimeoutDialog ?? throw new ArgumentNullException(nameof(signInLinkTimeoutDialog));
        _signInLinkCheckConnectionDialog = signInLinkCheckConnectionDialog ?? throw new ArgumentNullException(nameof(signInLinkCheckConnectionDialog));
        _signInLinkBusinessUserDialog = signInLinkBusinessUserDialog ?? throw new ArgumentNullException(nameof(signInLinkBusinessUserDialog));
        _signInLinkUseActivationCodeDialog = signInLinkUseActivationCodeDialog ?? throw new ArgumentNullException(nameof(signInLinkUseActivationCodeDialog));
        _signInLinkTryAgain = signInLinkTryAgain ?? throw new ArgumentNullException(nameof(signInLinkTryAgain));

        // Subscribing routes the poller's timeout and error messages to the HandleAsync methods
        // below.
        _eventAggregator.Subscribe(this);

        // A network-error status while this screen is active puts the UI back to Initial,
        // marshalled onto the dispatcher.
        _applicationCoreService
            .ObserveProperty(x => x.CurrentStatus)
            .Where(x => IsActive && x.IsOneOf(ApplicationStatus.NetworkError_NotActivated, ApplicationStatus.NetworkError))
            .ObserveOn(_syncContext.DispatcherScheduler)
            .Subscribe(x => UIState = SignInLinkUIState.Initial);
    }

    public bool IsBusy
    {
        get => _isBusy;
        set => this.SetProperty(ref _isBusy, value);
    }

    public string EmailSent
    {
        get => _emailSent;
        set => this.SetProperty(ref _emailSent, value);
    }

    public string Email
    {
        get => _email;
        set => this.SetProperty(ref _email, value);
    }

    public bool IsEmailValid
    {
        get => _isEmailValid;
        set => this.SetProperty(ref _isEmailValid, value);
    }

    public SignInLinkUIState UIState
    {
        get => _uiState;
        set => this.SetProperty(ref _uiState, value);
    }

    /// <summary>
    /// Set by SwitchToSignInWithKey just before the screen closes and cleared by ResetUI.
    /// </summary>
    public bool IsTransitionToSigninWithKeyScreen { get; set; }

    public async Task SendSignInLinkAsync(bool isReSend)
    {
        // The busy flag drops a second send while one is running, for example a double click or a
        // timeout dialog asking to resend.
        if (IsBusy)
            return;

        if (!CheckIsEmailValid())
            return;

        // Stops any poll for an earlier link before requesting a new token.
        _signInLinkPoller.StopPolling();

        IsBusy = true;

        int? token = null;
        SendSignInLinkResponse response = null;

        // Whichever of these two tasks finishes first decides the outcome. If the delay wins, the
        // send task keeps running but its result is never read.
        var timeoutTask = _syncContext.Delay(TimeSpan.FromSeconds(30));
        var sendTask = Task.Run(async () =>
        {
            // Records the address the request is made for, before the request, so it reflects what
            // was sent even if Email is edited afterwards.
            EmailSent = Email;
            return await _activationService.SendSignInLinkAsync(Email);
        });

        var firstComplete = await Task.WhenAny(sendTask, timeoutTask);
        var isSendCompletedInTime = firstComplete == sendTask;

        if (isSendCompletedInTime)
        {
            try
            {
                // Awaiting rethrows a failure from the send; it is logged and leaves token and
                // response null, which later routes to the unexpected-result dialog.
                response = await sendTask;
                token = response.Token;
            }
            catch (Exception ex)
            {
                Log.Error("Error obtaining sign in token", ex);
            }
        }

        Log.Debug($"Magic login request: Token={token}, hasTimeout={!isSendCompletedInTime}");

        // Timeout shows the check-connection dialog without the contact-us option; a token of null
        // or 0 goes to ShowErrorDialog.
        if (!isSendCompletedInTime)
        {
            _signInLinkCheckConnectionDialog.IsContactUsVisible = false;
            _dialogService.ShowGenericDialog<ISignInLinkCheckConnectionDialogViewModel>(_signInLinkCheckConnectionDialog);
        }
        else if (IsValidToken(token))
        {
            // A resend and a first send show different success states; polling then starts with
            // the returned token.
            UIState = isReSend ? SignInLinkUIState.ResendSuccess : SignInLinkUIState.SendSuccess;
            _signInLinkPoller.StartPolling(token.Value);
        }
        else
        {
            ShowErrorDialog(response);
        }

        // Reached on every path, including after a modal error dialog returns.
        IsBusy = false;
    }

    public void NeedHelpSignInWithLink()
    {
        _browser.OpenUrl(u => u.SignInWithLinkNeedHelp);
    }

    public void SwitchToSignInWithKey()
    {
        // Polling is stopped first so no poller event arrives for a screen that is closing.
        _signInLinkPoller.StopPolling();
        IsTransitionToSigninWithKeyScreen = true;
        this.TryClose();
    }

    public async System.Threading.Tasks.Task HandleAsync(SignInLinkPollerTimeoutEvent message, System.Threading.CancellationToken cancellationToken)
    {
        if(IsActive)
        {
            // True restarts polling with the same token hash, which also arms a fresh timeout;
            // false sends a new link as a resend; null, meaning the dialog was dismissed, does
            // nothing.
            bool? retryChoice = _dialogService.ShowGenericDialog<ISignInLinkTimeoutDialogViewModel>(_signInLinkTimeoutDialog);

            if (retryChoice.HasValue)
            {
                if(retryChoice.Value)
                {
                    _signInLinkPoller.StartPolling(message.TokenHash);
                }
                else
                {
                    await SendSignInLinkAsync(true);
                }
            }
        }
    }

    public async System.Threading.Tasks.Task HandleAsync(SignInLinkPollerUnknownError message, System.Threading.CancellationToken cancellationToken)
    {
        if (IsActive)
        {
            // The screen returns to Initial before any dialog, so the user can start again after
            // closing it.
            UIState = SignInLinkUIState.Initial;

            // An expired token and an initializing account manager both show the try-again dialog
            // with contact-us visible; every other reason shows check-connection with contact-us
            // visible.
            if (message.Reason == ServiceStateChangeReason.SignInTokenExpired)
            {
                _signInLinkTryAgain.IsContactUsVisible = true;
                _dialogService.ShowGenericDialog<ISignInLinkTryAgainViewModel>(_signInLinkTryAgain);
            }
            else if (message.Reason == ServiceStateChangeReason.AccountManagerInitializing)
            {
                _signInLinkTryAgain.IsContactUsVisible = true;
                _dialogService.ShowGenericDialog<ISignInLinkTryAgainViewModel>(_signInLinkTryAgain);
            } 
            else
            {
                _signInLinkCheckConnectionDialog.IsContactUsVisible = true;
                _dialogService.ShowGenericDialog<ISignInLinkCheckConnectionDialogViewModel>(_signInLinkCheckConnectionDialog);
            }
        }
    }

    /// <summary>
    /// EmailSent, IsBusy and the poller are left as they are.
    /// </summary>
    public void ResetUI()
    {
        UIState = SignInLinkUIState.Initial;
        IsEmailValid = true;
        Email = string.Empty;
        IsTransitionToSigninWithKeyScreen = false;
    }

    private bool IsValidToken(int? token)
    {
        // A token of 0 counts as no token, just like null.
        return token != null && token != 0;
    }

    private bool CheckIsEmailValid()
    {
        // A null Email fails without reaching the regex, which would throw on null.
        IsEmailValid = Email != null && _emailValidationRegex.IsMatch(Email);
        return IsEmailValid;
    }

    private void ShowErrorDialog(SendSignInLinkResponse response)
    {
        // BusinessUser and Unknown each show their dialog and then move to key sign-in;
        // NetworkError shows check-connection without contact-us; InvalidEmail only flags the
        // field; a null response or any other state logs a warning and shows check-connection with
        // contact-us.
        if (response != null && response.ErrorState == EmailSignInError.BusinessUser)
        {
            _dialogService.ShowGenericDialog<ISignInLinkBusinessUserDialogViewModel>(_signInLinkBusinessUserDialog);
            SwitchToSignInWithKey();
        }
        else if (response != null && response.ErrorState == EmailSignInError.NetworkError)
        {
            _signInLinkCheckConnectionDialog.IsContactUsVisible = false;
            _dialogService.ShowGenericDialog<ISignInLinkCheckConnectionDialogViewModel>(_signInLinkCheckConnectionDialog);
        }
        else if (response != null && response.ErrorState == EmailSignInError.Unknown)
        {
            _dialogService.ShowGenericDialog<ISignInLinkUseActivationCodeDialogViewModel>(_signInLinkUseActivationCodeDialog);
            SwitchToSignInWithKey();
        }
        else if (response != null && response.ErrorState == EmailSignInError.InvalidEmail)
            IsEmailValid = false;
        else
        {
            Log.Warn("Unexpected result returned from server");

            _signInLinkCheckConnectionDialog.IsContactUsVisible = true;
            _dialogService.ShowGenericDialog<ISignInLinkCheckConnectionDialogViewModel>(_signInLinkCheckConnectionDialog);
        }
    }
}
