/*
 * Runs the main connection screen. It turns connection progress into the progress bar and exposes
 * flags that the view binds to. Three readiness sources are combined so that IsInitialised is true
 * only while all of them have a value. The first time that happens, a one-off protocol migration
 * prompt runs on the UI thread. After CurrentState first becomes non-null, each non-null
 * subscription value triggers ValidateIfNeedToRenew. User actions such as Renew, UpgradeFreeTrial
 * and a mouse press on the view disable hints first, and the two upgrade actions then open a
 * browser page.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Client.Windows.X3.SM;
using Common.Logging;
using BrabeZa.Utils;
using ISyncContext = BrabeZa.Client.Engine.ISyncContext;

namespace BrabeZa.Client.Windows.X3
{
    public partial class VpnViewModel : Conductor<ConnectionStateViewModel>, IStateDriven
    {
        protected ILog Log = LogManager.GetLogger<VpnViewModel>();

        private IAppContext _context;
        private readonly ISyncContext _syncContext;
        private IState<ApplicationStatus, IScreen> _currentState;
        private AdsViewModel _ads;
        private readonly IDialogService _dialogs;
        private readonly IWindowManager _windowManager;
        private readonly IPreferencesService _preferencesService;
        private readonly IApplicationCoreService _coreService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly IUserWebBrowser _browser;
        private readonly ILocationsService _locationsService;
        private readonly IVpnService _vpnService;
        private readonly ISettingsService _settingsService;
        private readonly IAppUIService _appUiService;
        private readonly IHintsManagerPropertySetter _hintsManagerPropertySetter;
        private readonly IHintsManager _hintsManager;
        private MoreMenuViewModel _moreMenu;
        private bool _moreMenuVisible;
        private bool _isConnectionStateEnabled;
        private bool _isInitialised;
        private bool _isExpiring;
        private bool _isConnecting;
        private string _freeTrialDetails;
        private bool _isTrialVersionForMultipleDevices;

        public VpnViewModel(ProgressBarViewModel progressBar, IAppContext context,
            ISyncContext syncContext, MoreMenuViewModel moreMenu, IPreferencesService preferencesService,
            IApplicationCoreService coreService, ISubscriptionService subscriptionService,
            IUserWebBrowser browser, ILocationsService locationsService,
            IWindowManager windowManager,
            IDialogService dialogs, IVpnService vpnService, ISettingsService settingsService,
            IAppUIService appUiService, IHintsManagerPropertySetter hintsManagerPropertySetter, IHintsManager hintsManager)
        {
            _browser = browser;
            _locationsService = locationsService;
            _coreService = coreService;
            _subscriptionService = subscriptionService;
            _context = context;
            _syncContext = syncContext;
            _preferencesService = preferencesService;
            _windowManager = windowManager;
            _dialogs = dialogs;
            _vpnService = vpnService;
            _settingsService = settingsService;
            _appUiService = appUiService;
            _hintsManagerPropertySetter = hintsManagerPropertySetter;
            _hintsManager = hintsManager;

            ProgressBar = progressBar;
            // Each change of ProgressPercentage re-checks whether the connection button stays
            // enabled, so the button locks as soon as progress hits 100 while connecting.
            ProgressBar.ObserveProperty(x => x.ProgressPercentage).Subscribe(v =>
            {
                DisableButtonForConnectingFinalSteps();
            });
            // Engine progress is moved to the dispatcher and copied into ProgressBar only while
            // the status is Connecting.
            SubscribeToConnectionProgressUpdates();

            MoreMenu = moreMenu;
            // Reaching Connected resets the bar to 0. Through the ProgressPercentage subscription
            // above, this reset also re-enables the button, because 0 is not 100.
            _context.HandlePropertyChange(u => u.CurrentState, s =>
            {
                if (s.Status == ApplicationStatus.Connected)
                {
                    ProgressBar.ProgressPercentage = 0;
                }
            });

            // Each source maps to a readiness flag: a context location that is non-null and
            // non-empty, a non-null default location, and loaded preferences.
            var allInialisationsObservable = new[]
            {
                _context.ObserveProperty(x => x.Location).Select(x => x != null && !x.IsEmpty),
                _locationsService.ObserveProperty(x => x.DefaultLocation).Select(x => x != null),
                _preferencesService.ObserveProperty(x => x.Preferences).Select(x => x != null)
            };
            // CombineLatest emits only after every source has emitted once, and then on every
            // later change. All yields true only if all three flags are true; for example, [true,
            // true, false] gives false. Observing on the dispatcher raises the property change on
            // the UI thread.
            allInialisationsObservable.CombineLatest().ObserveOn(_syncContext.DispatcherScheduler).Subscribe(init =>
            {
                IsInitialised = init.All(isInit => isInit);
            });

            // FirstAsync(x => x) completes after the first true, so the protocol confirmation is
            // scheduled at most once per instance, even if IsInitialised later drops and rises
            // again.
            this.ObserveProperty(x => x.IsInitialised).FirstAsync(x => x)
                .Where(x => x)
                .Subscribe(x =>
                {
                    if (IsInitialised)
                    {
                        Caliburn.Micro.Execute.OnUIThreadAsync(() =>
                        {
                            GetConfirmationForChangingProtocolToAuto();
                        });
                    }
                });

            // This waits for the first non-null CurrentState. Switch then follows the subscription
            // service's Subscription stream, drops null values, and calls ValidateIfNeedToRenew
            // for each other value.
            this.ObserveProperty(x => x.CurrentState).FirstAsync(x => x != null).Select(_ =>
            _subscriptionService.ObserveProperty(x => x.Subscription)
            ).Switch().Where(x => x != null).Subscribe(_ =>
            {
                ValidateIfNeedToRenew();
            });
        }

        private void SubscribeToConnectionProgressUpdates()
        {
            // The status check reads _context at delivery time, after the hop to the dispatcher,
            // so progress that arrives after the state has left Connecting is ignored.
            var connectionProgress = Context.ConnectionProgress.ObserveOn(_syncContext.DispatcherScheduler).Where(_=>_context.CurrentState.Status == ApplicationStatus.Connecting);
            connectionProgress
                .Subscribe(x => { ProgressBar.ProgressPercentage = x.Percentage; });
        }
        private void DisableButtonForConnectingFinalSteps()
        {
            // Traced: at 100 percent while Connecting the result is false, which disables the
            // button for the final steps. Any lower percentage, or any other status, gives true.
            IsConnectionStateEnabled = !(ProgressBar.ProgressPercentage == 100) || CurrentState.Status != ApplicationStatus.Connecting;
        }
        public IState<ApplicationStatus, IScreen> CurrentState
        {
            get { return _currentState; }
        }

        public ProgressBarViewModel ProgressBar { get; private set; }

        public AdsViewModel Ads
        {
            get { return _ads; }
            private set
            {
                if (Equals(value, _ads))
                {
                    return;
                }
                _ads = value;
                NotifyOfPropertyChange(() => Ads);
            }
        }

        /// <summary>
        /// A new AdsViewModel is taken from the container only when none exists, so repeated
        /// show=true calls keep the same instance; show=false clears it.
        /// </summary>
        private void ShowAds(bool show)
        {
            if (show && Ads == null)
            {
                Ads = IoC.Get<AdsViewModel>();
            }
            else if (!show)
            {
                Ads = null;
            }
        }

        public IAppContext Context
        {
            get { return _context; }
            set
            {
                if (Equals(value, _context))
                {
                    return;
                }
                _context = value;
                NotifyOfPropertyChange(() => Context);
            }
        }

        public bool MoreMenuVisible
        {
            get { return _moreMenuVisible; }
            set
            {
                if (value.Equals(_moreMenuVisible))
                {
                    return;
                }

                _moreMenuVisible = value;
                NotifyOfPropertyChange(() => MoreMenuVisible);
            }
        }

        public bool IsInitialised
        {
            get { return _isInitialised; }
            set { this.SetProperty(ref _isInitialised, value); }
        }

        public MoreMenuViewModel MoreMenu
        {
            get { return _moreMenu; }
            set
            {
                if (Equals(value, _moreMenu))
                {
                    return;
                }

                _moreMenu = value;
                NotifyOfPropertyChange(() => MoreMenu);
            }
        }

        public bool IsConnectionStateEnabled
        {
            get { return _isConnectionStateEnabled; }
            set
            {
                if (value == _isConnectionStateEnabled)
                {
                    return;
                }

                _isConnectionStateEnabled = value;
                NotifyOfPropertyChange(() => IsConnectionStateEnabled);
            }
        }

        public bool IsExpiring
        {
            get { return _isExpiring; }
            set { this.SetProperty(ref _isExpiring, value); }
        }

        /// <summary>
        /// Hints are disabled before the browser opens the page chosen by the member the expression
        /// selects.
        /// </summary>
        public void Renew()
        {
            DisableHints();
            _browser.OpenUrl(this, x => x.RenewSubscription);
        }
        
        public bool IsConnecting
        {
            get { return _isConnecting; }
            set { this.SetProperty(ref _isConnecting, value); }
        }

        /// <summary>
        /// Any mouse press on the view dismisses the hints.
        /// </summary>
        public void MouseDownOnView()
        {
            DisableHints();
        }

        public string FreeTrialDetails
        {
            get { return _freeTrialDetails; }
            set { this.SetProperty(ref _freeTrialDetails, value); }
        }

        public bool IsTrialVersionForMultipleDevices
        {
            get { return _isTrialVersionForMultipleDevices; }
            set { this.SetProperty(ref _isTrialVersionForMultipleDevices, value); }
        }

        public void UpgradeFreeTrial()
        {
            DisableHints();
            _browser.OpenUrl(this, x => x.UpgradeSubscription);
        }

        /// <summary>
        /// This acts only on the first run after an upgrade. The flag is cleared before any prompt,
        /// so a second call returns at once. An SSTP user is informed and always switched to
        /// Automatic. An L2TP or PPTP user sees the weak-protocol message at most once, and is
        /// switched only after confirming it.
        /// </summary>
        public void GetConfirmationForChangingProtocolToAuto()
        {
            if (!_settingsService.IsFirstRunningAfterUpgrade) return;
            _settingsService.IsFirstRunningAfterUpgrade = false;
            if (_preferencesService.Preferences.Protocol == VpnProtocol.Sstp)
            {
                SstpToAutoPrompt();
                ChangeProtocolToAuto();
            }
            else if (!_settingsService.DidUserSeeTheWeakProtocolMessage && WeakProtocolToAutoPrompt())
            {
                ChangeProtocolToAuto();
            }
        }
        /// <summary>
        /// A connection that is still Connecting or Reconnecting is dropped first; a Connected
        /// session is not touched here. The preferences object is changed in place and then handed
        /// back to SetPreferences.
        /// </summary>
        private void ChangeProtocolToAuto()
        {
            if (_coreService.CurrentStatus.IsOneOf(ApplicationStatus.Connecting, ApplicationStatus.Reconnecting))
            {
                _vpnService.Disconnect();
            }
            _preferencesService.Preferences.Protocol = VpnProtocol.Automatic;
            _preferencesService.SetPreferences(_preferencesService.Preferences);
        }
        private bool WeakProtocolToAutoPrompt()
        {
            // The seen flag is set before the protocol check. It is therefore recorded even when
            // the protocol is neither L2TP nor PPTP and false returns without a dialog.
            _settingsService.DidUserSeeTheWeakProtocolMessage = true;
            string messageText = string.Empty;
            if (_preferencesService.Preferences.Protocol == VpnProtocol.L2tp)
                messageText = LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.l2tp_description.text");
            else if(_preferencesService.Preferences.Protocol == VpnProtocol.Pptp)
                messageText = LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.pptp_description.text");
            else
                return false;

            // The dialog's boolean result decides whether the caller switches to Automatic. Unlike
            // the SSTP prompt, a cancel label is supplied, so the user can decline.
            return _dialogs.ShowCustomDialogWithCaption(_windowManager,messageText,
                LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.title"),
                LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.ok_btton_label"),
                LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.caption"),
                LanguageHelper.ReadKey("l2tp_pptp_protocol_dialog.cancel_btton_label"),
                true,
                true);
        }
        private void SstpToAutoPrompt()
        {
            // No cancel label is passed and the result is ignored, because the caller switches the
            // protocol whatever the user does.
            _dialogs.ShowCustomDialogWithCaption(_windowManager,
                LanguageHelper.ReadKey("sstp_protocol_cancellation_dialog.description.text"),
                LanguageHelper.ReadKey("sstp_protocol_cancellation_dialog.title"),
                LanguageHelper.ReadKey("sstp_protocol_cancellation_dialog.ok_btton_label"),
                LanguageHelper.ReadKey("sstp_protocol_cancellation_dialog.caption"),
                null,
                true);
        }

        /// <summary>
        /// Hints are turned off through two services: one disables all hints, and the other hides
        /// the connecting hints already on screen.
        /// </summary>
        private void DisableHints()
        {
            _hintsManagerPropertySetter.DisableAllHints();
            _hintsManager.MakeUnvisibleConnectingHints();
        }
    }
}
