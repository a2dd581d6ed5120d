/*
 * Drives the account options screen. It turns subscription data into bindable flags, status and
 * caption enum values, an optional hint screen and a pending Action, and then carries out that
 * action or a sign-out when the view asks. Data arrives through GetSubscriptionInfo on activation
 * and through a reactive pipeline built in the constructor. Both paths end in Update, which picks
 * one of four Set methods by plan type and status and stores the subscription in _subscription,
 * which DoAction reads later to choose a URL. Sign-out sets _isSignedOut so the next activation
 * fetches fresh data instead of the cached copy.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Web;
using System.Windows;

using Engine = BrabeZa.Client.Engine;
using EngineProxy = BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Options.Account.Hints;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.Options.Account {
    public sealed class AccountViewModel : Screen, IAccountViewModel {
        private static readonly ILog Log = LogManager.GetLogger<AccountViewModel>();

        private readonly IUserWebBrowser _browser;
        private readonly IApplicationCoreService _coreService;

        // Connected here means the tunnel is up or being brought up.
        private bool IsConnected() => _coreService.CurrentStatus == Engine.ApplicationStatus.Connected || _coreService.CurrentStatus == Engine.ApplicationStatus.Connecting || _coreService.CurrentStatus == Engine.ApplicationStatus.Reconnecting;

        /// <summary>
        /// Supplies both the cached Subscription and, after a sign-out, GetUpdatedSubscriptionInfo.
        /// The constructor also observes it for changes.
        /// </summary>
        private readonly EngineProxy.Services.ISubscriptionService _subscriptionService;
        private readonly IDialogService _dialogs;
        private readonly ILanguageService _languageService;
        private readonly IShell _shell;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// The four hint view models are single injected instances. The two expiring hints are
        /// mutated in place by SetExpiringTime or SetAndroidExpiringTime before being assigned to
        /// Hint, so later updates reuse and overwrite the same object.
        /// </summary>
        private readonly IFreeTrialExpiredHintViewModel _freeTrialExpiredHint;
        private readonly IFreeTrialExpiringHintViewModel _freeTrialExpiringHint;
        private readonly ISubscriptionExpiredHintViewModel _subscriptionExpiredHint;
        private readonly ISubscriptionExpiringHintViewModel _subscriptionExpiringHint;
        /// <summary>
        /// Provides UtcNow for every expiry calculation and the dispatcher scheduler the
        /// constructor pipeline observes on.
        /// </summary>
        private readonly Engine.ISyncContext _syncContext;

        private string _subscriptionPendingDaysText;
        /// <summary>
        /// Set by a confirmed sign-out and cleared once GetSubscriptionInfo gets non-null data.
        /// While it is true, activation asks the service for updated info rather than the cached
        /// value.
        /// </summary>
        private bool _isSignedOut;
        private SubscriptionPendingDaysCaptionType _subscriptionPendingDaysCaption;
        private SubscriptionStatusTextType _subscriptionStatusText;
        private bool _isReferFriendVisible;
        private bool _isWhyUpgradeVisible;
        private bool _isWhyRenewVisible;
        private bool _isInAppPurchase;
        /// <summary>
        /// Null means no hint is shown; otherwise one of the four injected hint view models.
        /// </summary>
        private IScreen _hint;
        /// <summary>
        /// Chosen by the Set methods and executed by DoAction. Null means the screen offers no
        /// action.
        /// </summary>
        private ActionType? _action;
        /// <summary>
        /// Last subscription passed to Update, kept even when Update closes the screen. DoAction
        /// reads its IapType and Status.
        /// </summary>
        private EngineProxy.Services.SubscriptionData _subscription;

        public string SubscriptionPendingDaysText {
            get => _subscriptionPendingDaysText;
            set => this.SetProperty( ref _subscriptionPendingDaysText, value );
        }

        public SubscriptionPendingDaysCaptionType SubscriptionPendingDaysCaptionType {
            get => _subscriptionPendingDaysCaption;
            set => this.SetProperty( ref _subscriptionPendingDaysCaption, value );
        }

        public SubscriptionStatusTextType SubscriptionStatusTextType {
            get => _subscriptionStatusText;
            set => this.SetProperty( ref _subscriptionStatusText, value );
        }

        public bool IsReferFriendVisible {
            get => _isReferFriendVisible;
            set => this.SetProperty( ref _isReferFriendVisible, value );
        }

        public bool IsWhyUpgradeVisible {
            get => _isWhyUpgradeVisible;
            set => this.SetProperty( ref _isWhyUpgradeVisible, value );
        }

        public bool IsWhyRenewVisible {
            get => _isWhyRenewVisible;
            set => this.SetProperty( ref _isWhyRenewVisible, value );
        }

        public bool IsInAppPurchase {
            get => _isInAppPurchase;
            set => this.SetProperty( ref _isInAppPurchase, value );
        }

        public IScreen Hint {
            get => _hint;
            set => this.SetProperty( ref _hint, value );
        }

        public ActionType? Action {
            get => _action;
            set => this.SetProperty( ref _action, value );
        }

        public AccountViewModel(
            IUserWebBrowser browser,
            IApplicationCoreService coreService,
            EngineProxy.Services.ISubscriptionService subscriptionService,
            IDialogService dialogs,
            ILanguageService languageService,
            IShell shell,
            Engine.ISyncContext syncContext,
            ISettingsService settingsService,
            IUpdateService updateService,
            IFreeTrialExpiredHintViewModel freeTrialExpiredHint,
            IFreeTrialExpiringHintViewModel freeTrialExpiringHint,
            ISubscriptionExpiredHintViewModel subscriptionExpiredHint,
            ISubscriptionExpiringHintViewModel subscriptionExpiringHint
        ) {
            // Checked separately because updateService is only used to build the constructor's
            // pipeline and is not stored.
            if ( updateService == null ) {
                throw new ArgumentNullException( nameof( updateService ) );
            }

            _browser = browser ?? throw new ArgumentNullException( nameof( browser ) );
            _coreService = coreService ?? throw new ArgumentNullException( nameof( coreService ) );
            _subscriptionService = subscriptionService ?? throw new ArgumentNullException( nameof( subscriptionService ) );
            _dialogs = dialogs ?? throw new ArgumentNullException( nameof( dialogs ) );
            _languageService = languageService ?? throw new ArgumentNullException( nameof( languageService ) );
            _shell = shell ?? throw new ArgumentNullException( nameof( shell ) );
            _settingsService = settingsService ?? throw new ArgumentNullException( nameof( settingsService ) );
            _freeTrialExpiredHint = freeTrialExpiredHint ?? throw new ArgumentNullException( nameof( freeTrialExpiredHint ) );
            _syncContext = syncContext ?? throw new ArgumentNullException( nameof( syncContext ) );
            _freeTrialExpiringHint = freeTrialExpiringHint ?? throw new ArgumentNullException( nameof( freeTrialExpiringHint ) );
            _subscriptionExpiredHint = subscriptionExpiredHint ?? throw new ArgumentNullException( nameof( subscriptionExpiredHint ) );
            _subscriptionExpiringHint = subscriptionExpiringHint ?? throw new ArgumentNullException( nameof( subscriptionExpiringHint ) );

            DisplayName = "Account";

            // CombineLatest fires only after all three sources have produced a value, and then
            // again whenever any one of them changes. Null subscriptions are filtered out before
            // combining. ObserveOn moves the handler onto the dispatcher, so the property setters
            // below run there.
            _coreService
                .ObserveProperty( x => x.CurrentStatus )
                .CombineLatest(
                    updateService.ObserveProperty( x => x.HasAvailableVersion ),
                    _subscriptionService.ObserveProperty( x => x.Subscription ).Where( x => x != null ),
                    ( status, version, subscription ) => new { status, version, subscription } )
                .ObserveOn( syncContext.DispatcherScheduler )
                .Subscribe(
                x => {
                    // The combined tuple is ignored; the handler reads the service's current
                    // Subscription directly.
                    var subscription = subscriptionService.Subscription;
                    // Refreshes only while the screen is active and the current subscription is
                    // not in ACTIVE status. Other changes are picked up on the next activation
                    // through GetSubscriptionInfo.
                    if ( IsActive && ( subscription == null || subscription.Status != Engine.Dto.SubscriptionStatusType.ACTIVE ) ) {
                        Update( _subscriptionService.Subscription );
                    }
                },
                ex => Log.Error( h => h( "Error on updating account screen data" ), ex
                ) );
        }

        /// <summary>
        /// Maps the current Action to a browser URL. The choice among Android in-app, other in-app
        /// and web purchases comes from _subscription, so Update must have run before this is
        /// called.
        /// </summary>
        public void DoAction() {
            switch ( Action ) {
            case ActionType.ManageAccount:
                _browser.OpenUrl( u => u.ManageSubscriptionFromAccountScreen );
                break;
            case ActionType.ManageSubscription:
            case ActionType.UpdatePaymentDetails:
                // Android in-app subscriptions are managed in the store. During an Android free
                // trial the terms page opens instead of the management page.
                if ( _subscription.IapType == EngineProxy.Services.IapType.Android ) {
                    if ( _subscription.Status == Engine.Dto.SubscriptionStatusType.FREE_TRIAL_ACTIVE ) {
                        _browser.OpenUrl( u => u.AndroidIapTerms );
                    } else {
                        _browser.OpenUrl( u => u.AndroidIapManageSubscription );
                    }
                } else {
                    _browser.OpenUrl( u => u.ManageSubscriptionFromAccountScreen );
                }
                break;
            case ActionType.Renew:
            case ActionType.GetNewSubscription:
                // Android purchases resubscribe through the store; all other purchase types use
                // the web renew page.
                if ( _subscription.IapType == EngineProxy.Services.IapType.Android ) {
                    _browser.OpenUrl( u => u.AndroidIapResubscribe );
                } else {
                    _browser.OpenUrl( u => u.RenewSubscriptionFromAccountScreen );
                }
                break;
            case ActionType.Upgrade:
            case ActionType.GetSubscription:
                switch ( _subscription.IapType ) {
                case EngineProxy.Services.IapType.Android:
                    _browser.OpenUrl( u => u.AndroidIapTerms );
                    break;
                case EngineProxy.Services.IapType.None:
                    // For the older trial flow, the upgrade URL's OriginalString is used as a
                    // format string, with the OEM free-trial email URL-encoded and passed as its
                    // argument. In the new flow the plain upgrade URL opens instead.
                    if ( !_settingsService.Oem.IsNewTrialFlow ) {
                        _browser.OpenUrl( u => new Uri( string.Format( u.UpgradeSubscriptionFromAccountScreenWithEmail.OriginalString,
                            HttpUtility.UrlEncode( _settingsService.Oem.FreeTrialEmail ) ) ) );
                    } else {
                        _browser.OpenUrl( u => u.UpgradeSubscriptionFromAccountScreen );
                    }
                    break;
                default:
                    _browser.OpenUrl( u => u.UpgradeSubscriptionFromAccountScreen );
                    break;
                }
                break;
            default:
                // Also reached when Action is null, since a null nullable matches no case label.
                Log.Warn( $"Unknown account action type: {Action}" );
                break;
            }
        }

        public void ReferFriend() {
            _browser.OpenUrl( u => u.ReferralUriFromAccountsTab );
        }

        /// <summary>
        /// Refuses while a tunnel is up or coming up, and refuses during a speed test. Only then
        /// does it ask for confirmation.
        /// </summary>
        public void SignOut() {
            if ( IsConnected() ) {
                ShowPromptConnectedState();
                return;
            }

            // A speed test blocks sign-out with an information dialog that has no OK text or
            // cancel button.
            if ( _coreService.CurrentStatus == Engine.ApplicationStatus.SpeedTesting ) {
                _dialogs.ShowGenericDialog(
                    new GenericDialogParams {
                        MessageText = LanguageHelper.ReadKey( "options.account_sign_out_stop_speedtest_warning.text" ),
                        WindowHeight = 105,
                        WindowTitleText = "BrabeZa"
                    } );
                return;
            }

            // ShowGenericDialog returns a tuple; Item1 holds the button result.
            var result = _dialogs.ShowGenericDialog(
                new GenericDialogParams {
                    MessageText = LanguageHelper.ReadKey( "options.account_sign_out_warning.text" ),
                    OkText = LanguageHelper.ReadKey( "options.account_sign_out_warning.ok.button_label" ),
                    IsOkDefault = true,
                    IsCancelVisible = true,
                    WindowHeight = 105,
                    WindowTitleText = LanguageHelper.ReadKey( "options.account_sign_out_warning.title" )
                } ).Item1;

            if ( result == MessageBoxResult.OK ) {
                // Connection state is checked again because it can change while the confirmation
                // dialog is open.
                if ( IsConnected() ) {
                    ShowPromptConnectedState();
                    return;
                }

                // True when the current UI language differs from the system default. It must be
                // read before SaveLanguage(null) below changes the saved language.
                var isDefaultLanguage = _languageService.CurrentLanguage.Code != _languageService.GetDefaultSystemLanguage().Code;
                _languageService.SaveLanguage( null );
                // Resets the browser-extension notification flag so it can show again for the next
                // account, and persists it at once.
                Properties.Settings.Default.IsBrowserExtensionNotificationClosed = false;
                Properties.Settings.Default.Save();
                // Must be set before the transition so the next activation reloads subscription
                // data rather than showing the signed-out account.
                _isSignedOut = true;
                // Sign-out itself happens through the shell state machine's "SignOut" transition
                // from its current state.
                _shell.SM.CurrentState.GetTransition( "SignOut" ).Execute( null );

                // When a non-default language was in use, the whole shell restarts; otherwise only
                // this screen closes.
                if ( isDefaultLanguage ) {
                    _shell.Restart();
                } else {
                    this.TryClose();
                }
            }
        }

        private void ShowPromptConnectedState() {
            _dialogs.ShowGenericDialog(
            new GenericDialogParams {
                MessageText = LanguageHelper.ReadKey( "options.error_disconnect_before_sign_out.text" ),
                WindowHeight = 105,
                WindowTitleText = LanguageHelper.ReadKey( "options.account_sign_out_warning.title" )
            } );
        }

        /// <summary>
        /// Populates the properties before base activation runs.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken) {
            GetSubscriptionInfo();
            await base.OnActivateAsync(cancellationToken);
        }

        private void GetSubscriptionInfo() {
            // Example: after a sign-out and a new sign-in, the cached Subscription could still
            // describe the old account, so fresh info is requested.
            var subscription = _isSignedOut ? _subscriptionService.GetUpdatedSubscriptionInfo() : _subscriptionService.Subscription;

            // With no data, the previous property values stay as they were and _isSignedOut keeps
            // its value, so the next activation tries again.
            if ( subscription == null ) {
                return;
            }

            _isSignedOut = false;
            Update( subscription );
        }

        /// <summary>
        /// Sets the purchase flag and the expiration date text first, then picks a Set method. Full
        /// plans are handled only in ACTIVE or FREE_TRIAL_ACTIVE status, Business plans in any
        /// status, and anything else closes the screen.
        /// </summary>
        private void Update( EngineProxy.Services.SubscriptionData subscription ) {
            IsInAppPurchase = subscription.IsIap;
            // ExpirationDate is compared with UtcNow elsewhere, so it is treated as UTC and
            // converted to local time for display in the chosen culture.
            SubscriptionPendingDaysText = subscription.ExpirationDate.ToLocalTime().ToLongDateWithoutWeekdayWithGivenCultureFormat( _languageService.OperatingSystemCultureName, _languageService.CurrentLanguage.CultureName );

            switch ( subscription.PlanType ) {
            case Engine.Dto.SubscriptionPlanType.Full:
                switch ( subscription.Status ) {
                case Engine.Dto.SubscriptionStatusType.ACTIVE:
                    SetActive( subscription );
                    break;
                case Engine.Dto.SubscriptionStatusType.FREE_TRIAL_ACTIVE:
                    if ( subscription.IsIap ) {
                        SetFreeTrialIap( subscription );
                    } else {
                        SetFreeTrialNonIap( subscription );
                    }
                    break;
                default:
                    this.TryClose();
                    break;
                }
                break;
            case Engine.Dto.SubscriptionPlanType.Business:
                SetBusiness( subscription );
                break;
            default:
                this.TryClose();
                break;
            }

            // Stored after the Set methods, even when TryClose was called, so DoAction always sees
            // the last data passed to Update.
            _subscription = subscription;
        }

        /// <summary>
        /// Handles paid, active Full plans. The first branch covers auto-billed subscriptions; the
        /// second covers the rest, which are split into expired, expiring and active.
        /// </summary>
        private void SetActive( EngineProxy.Services.SubscriptionData subscription ) {
            IsWhyUpgradeVisible = false;

            // An auto-billed subscription past its date means the payment failed, so the action
            // becomes UpdatePaymentDetails. While not expired, in-app purchases are managed
            // through the store and others through the account page.
            if ( subscription.AutoBill ) {
                if ( IsExpired( subscription ) ) {
                    IsWhyRenewVisible = subscription.Renewable;
                    IsReferFriendVisible = false;
                    SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_expired;
                    SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_expired_payment_due;
                    Hint = _subscriptionExpiredHint;
                    Action = ActionType.UpdatePaymentDetails;
                } else {
                    IsWhyRenewVisible = false;
                    IsReferFriendVisible = !subscription.IsIap;
                    SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_automatically_renews;
                    SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_automatically_renews;
                    Hint = null;
                    Action = subscription.IsIap ? ActionType.ManageSubscription : ActionType.ManageAccount;
                }

                return;
            }

            // Without auto-billing, an expired subscription offers Renew only when it is
            // Renewable; otherwise Action is null.
            if ( IsExpired( subscription ) ) {
                IsWhyRenewVisible = subscription.Renewable;
                IsReferFriendVisible = false;
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_expired;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_expired;
                Hint = _subscriptionExpiredHint;
                Action = subscription.Renewable ? ActionType.Renew : ( ActionType? ) null;
            } else if ( IsExpiring( subscription ) ) {
                IsWhyRenewVisible = subscription.Renewable;
                IsReferFriendVisible = !subscription.IsIap;
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_expiring_soon;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_expiring_soon;
                Hint = subscription.IapType == EngineProxy.Services.IapType.Android ? SetAndroidExpiringTime( _subscriptionExpiringHint, subscription ) : SetExpiringTime( _subscriptionExpiringHint, subscription );
                Action = subscription.Renewable ? ActionType.Renew : ( ActionType? ) null;
            } else {
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_active;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_active;
                Hint = null;

                if ( subscription.IsIap ) {
                    IsWhyRenewVisible = false;
                    IsReferFriendVisible = false;
                    Action = null;
                } else {
                    // Non-in-app only. With 12 days left, TotalDays is 12, so the renew link is
                    // hidden and the action is ManageAccount. With exactly 10.0 days left, the
                    // link shows and the action is Renew.
                    IsWhyRenewVisible = ExpiresIn( subscription ).TotalDays <= 10;
                    IsReferFriendVisible = true;
                    Action = ExpiresIn( subscription ).TotalDays > 10 ? ActionType.ManageAccount : ActionType.Renew;
                }
            }
        }

        /// <summary>
        /// Free trial bought through an in-app store. With auto-billing the trial converts to a
        /// subscription, so only management is offered; without it, Upgrade is offered.
        /// </summary>
        private void SetFreeTrialIap( EngineProxy.Services.SubscriptionData subscription ) {
            IsReferFriendVisible = false;
            IsWhyRenewVisible = false;
            if ( subscription.AutoBill ) {
                IsWhyUpgradeVisible = false;
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_trial_expires_subscription_begins;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_trial_expires_subscription_begins;
                Hint = null;
                Action = ActionType.ManageSubscription;
            } else {
                IsWhyUpgradeVisible = true;
                Action = ActionType.Upgrade;

                if ( IsExpired( subscription ) ) {
                    SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_trial_expired;
                    SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_trial_expired;
                    Hint = null;
                } else {
                    SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_trial_expires;
                    SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_trial_expires;
                    // Only Android trials get the expiring hint; other in-app trials show none.
                    Hint = subscription.IapType == EngineProxy.Services.IapType.Android ? SetAndroidExpiringTime( _freeTrialExpiringHint, subscription ) : null;
                }
            }
        }

        /// <summary>
        /// Web free trial. An expired trial points to getting a subscription with the expired hint;
        /// a running trial offers Upgrade with the day or hour countdown hint.
        /// </summary>
        private void SetFreeTrialNonIap( EngineProxy.Services.SubscriptionData subscription ) {
            IsReferFriendVisible = false;
            IsWhyUpgradeVisible = true;
            IsWhyRenewVisible = false;

            if ( IsExpired( subscription ) ) {
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_trial_expired;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_trial_expired;
                Hint = _freeTrialExpiredHint;
                Action = ActionType.GetSubscription;
            } else {
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_trial_expires;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_trial_expires;
                Hint = SetExpiringTime( _freeTrialExpiringHint, subscription );
                Action = ActionType.Upgrade;
            }
        }

        /// <summary>
        /// Business plans get no links, hint or action; only the status text changes with expiry.
        /// </summary>
        private void SetBusiness( EngineProxy.Services.SubscriptionData subscription ) {
            IsReferFriendVisible = false;
            IsWhyUpgradeVisible = false;
            IsWhyRenewVisible = false;
            Hint = null;
            Action = null;

            if ( IsExpired( subscription ) ) {
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_expired;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_expired;
            } else {
                SubscriptionStatusTextType = SubscriptionStatusTextType.account_subscription_active;
                SubscriptionPendingDaysCaptionType = SubscriptionPendingDaysCaptionType.account_subscription_active;
            }
        }

        /// <summary>
        /// Fills the hint with a rounded-up countdown. Example: 2.3 days left gives Days and 3. 20
        /// hours left (0.83 days) gives Hours and 20. 30 minutes left, or an expired date, gives
        /// Undefined and 0.
        /// </summary>
        private IExpiringHintViewModel SetExpiringTime( IExpiringHintViewModel vm, EngineProxy.Services.SubscriptionData subscription ) {
            if ( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalDays > 1 ) {
                vm.TimeSlot = ExpirationTimeSlot.Days;
                vm.TimeValue = ( int ) Math.Ceiling( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalDays );

            } else if ( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalHours > 1 ) {
                vm.TimeSlot = ExpirationTimeSlot.Hours;
                vm.TimeValue = ( int ) Math.Ceiling( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalHours );

            } else {
                vm.TimeSlot = ExpirationTimeSlot.Undefined;
                vm.TimeValue = 0;
            }

            return vm;
        }

        /// <summary>
        /// Same as SetExpiringTime with wider thresholds: more than 2 days counts in days, more
        /// than 10 hours in hours. Example: 36 hours (1.5 days) gives Hours and 36, and 8 hours
        /// gives Undefined and 0.
        /// </summary>
        private IExpiringHintViewModel SetAndroidExpiringTime( IExpiringHintViewModel vm, EngineProxy.Services.SubscriptionData subscription ) {
            if ( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalDays > 2 ) {
                vm.TimeSlot = ExpirationTimeSlot.Days;
                vm.TimeValue = ( int ) Math.Ceiling( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalDays );

            } else if ( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalHours > 10 ) {
                vm.TimeSlot = ExpirationTimeSlot.Hours;
                vm.TimeValue = ( int ) Math.Ceiling( subscription.ExpirationDate.Subtract( _syncContext.UtcNow ).TotalHours );

            } else {
                vm.TimeSlot = ExpirationTimeSlot.Undefined;
                vm.TimeValue = 0;
            }

            return vm;
        }

        /// <summary>
        /// Negative once ExpirationDate is past UtcNow.
        /// </summary>
        private TimeSpan ExpiresIn( EngineProxy.Services.SubscriptionData subscription ) {
            return subscription.ExpirationDate.Subtract( _syncContext.UtcNow );
        }

        /// <summary>
        /// Strictly below zero, so a subscription expiring at exactly UtcNow still counts as not
        /// expired.
        /// </summary>
        private bool IsExpired( EngineProxy.Services.SubscriptionData subscription ) {
            return ExpiresIn( subscription ) < TimeSpan.Zero;
        }

        /// <summary>
        /// Looks only at the billing flags, not at the date; callers check IsExpired first.
        /// </summary>
        private bool IsExpiring( EngineProxy.Services.SubscriptionData subscription ) {
            return !subscription.AutoBill && subscription.Renewable;
        }
    }
}
