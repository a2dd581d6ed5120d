/*
 * View model behind the VPN window's "more" menu: it exposes flags that decide which entries are
 * shown or enabled, and actions that open app windows through the window manager or URLs through
 * the user's browser. The flags come from subscription updates (setting up other devices,
 * referring a friend), from the current application state (speed test, location picker) and from
 * the feature provider. When features change, only the properties tied to the changed features are
 * raised again. The "new" badge for setting up other devices combines the subscription flag,
 * stored settings and bump visibility events from the event aggregator, and every one of those
 * inputs re-raises it.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.VPN.BugReport;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.X3.VPN
{
    [Export(typeof(IMoreMenuViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MoreMenuViewModel : StateDrivenViewModelBase, IMoreMenuViewModel, IHandle<SetupOtherDevicesBumpVisibilityChangedEvent>
    {
        /// <summary>
        /// Members of the identity defender group; the same array drives IsIdentityDefenderEnabled
        /// and its change notification, so adding a feature here updates both.
        /// </summary>
        private static readonly Features[] _identityDefenderFeatures = { Features.IdAlerts, Features.IdTheftInsurance, Features.CreditCardScanner, Features.DataRemoval };

        private readonly IAppWindowManager _appWindowManager;
        private readonly IUserWebBrowser _browser;
        private readonly IShell _shell;
        private readonly ISettingsService _settingsService;
        private readonly IAppContext _appContext;
        private readonly IBugReportViewModel _bugReportViewModel;
        private readonly IFeatureProvider _featureProvider;
        private readonly ILanguageService _languageService;

        /// <summary>
        /// Starts true, so the badge can appear until a bump visibility event reports that the bump
        /// is visible.
        /// </summary>
        private bool _setUpOtherDevicesNewCanBeShown = true;
        private bool _canSetUpOtherDevices;
        private bool _canReferFriend;

        [ImportingConstructor]
        public MoreMenuViewModel(ISubscriptionService subscriptionService, IAppWindowManager appWindowManager, IUserWebBrowser browser, IShell shell, ISettingsService settingsService, IAppContext appContext, IEventAggregator eventAggregator, IBugReportViewModel bugReportViewModel, IFeatureProvider featureProvider, ILanguageService languageService)
        {
            _appWindowManager = appWindowManager ?? throw new NullReferenceException(nameof(appWindowManager));
            _browser = browser ?? throw new NullReferenceException(nameof(browser));
            _shell = shell ?? throw new NullReferenceException(nameof(shell));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _appContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
            _bugReportViewModel = bugReportViewModel ?? throw new NullReferenceException(nameof(bugReportViewModel));
            _featureProvider = featureProvider;
            _languageService = languageService;

            // Feature changes are routed through FeatureProviderOnFeatureChanged, which raises
            // only the affected feature-based properties.
            _featureProvider.FeatureChanged += FeatureProviderOnFeatureChanged;

            // Null subscriptions are skipped. For example, ACTIVE + Full + not IAP enables both
            // entries; ACTIVE + Full + IAP enables setup but not referral; plan type None disables
            // setup even when IsIap is true.
            subscriptionService.ObserveProperty(x => x.Subscription)
                .Where(x => x != null)
                .Subscribe(x =>
                {
                    var isFreeSubscription = x.PlanType == SubscriptionPlanType.None;
                    var isPayingSubscription = x.Status == SubscriptionStatusType.ACTIVE && x.PlanType == SubscriptionPlanType.Full;
                    var isActiveTrial = x.Status == SubscriptionStatusType.FREE_TRIAL_ACTIVE && x.SubscriptionFreeTrialType == SubscriptionFreeTrialType.MULTI_DEVICE;
                    var isSetupOtherDevicesAvailable = isPayingSubscription || isActiveTrial || x.IsIap;

                    CanSetUpOtherDevices = !isFreeSubscription && isSetupOtherDevicesAvailable;
                    CanReferFriend = x.Status == SubscriptionStatusType.ACTIVE && x.PlanType == SubscriptionPlanType.Full && !x.IsIap;
                });

            // The filter reads HasConnectedSuccessfully on every status emission, so once the
            // first Connected status sets it to true, later emissions are dropped. The badge is
            // raised again because it depends on this setting.
            _appContext.ObserveProperty(x => x.CurrentStatus).Where(x => !_settingsService.HasConnectedSuccessfully && x == ApplicationStatus.Connected).Subscribe(x =>
            {
                _settingsService.HasConnectedSuccessfully = true;
                NotifyOfPropertyChange(() => IsSetUpOtherDevicesNew);
            });
            // Registers this instance for IHandle events, which is how HandleAsync receives bump
            // visibility changes.
            eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// CanShowSpeedTest and CanSelectLocation are derived from CurrentState, so they are
        /// re-raised whenever a state is activated.
        /// </summary>
        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();
            NotifyOfPropertyChange(() => CanShowSpeedTest);
            NotifyOfPropertyChange(() => CanSelectLocation);
        }

        /// <summary>
        /// Falls back to the enum's default value while no state is current.
        /// </summary>
        public ApplicationStatus CurrentStatus => CurrentState?.Status ?? default(ApplicationStatus);

        public bool SetUpOtherDevicesNewCanBeShown
        {
            get { return _setUpOtherDevicesNewCanBeShown; }
            set
            {
                // IsSetUpOtherDevicesNew is computed from this value, so its change must be
                // announced separately.
                this.SetProperty(ref _setUpOtherDevicesNewCanBeShown, value);
                NotifyOfPropertyChange(()=>IsSetUpOtherDevicesNew);
            }
        }

        public bool CanSetUpOtherDevices
        {
            get { return _canSetUpOtherDevices; }
            set
            {
                // Raised here because the badge also depends on this flag.
                this.SetProperty(ref _canSetUpOtherDevices, value);
                NotifyOfPropertyChange(()=>IsSetUpOtherDevicesNew);
            }
        }

        public bool CanReferFriend
        {
            get { return _canReferFriend; }
            set { this.SetProperty(ref _canReferFriend, value); }
        }

        /// <summary>
        /// The speed test is offered only while not connected.
        /// </summary>
        public bool CanShowSpeedTest => CurrentStatus == ApplicationStatus.NotConnected;
        public bool CanShowDedicatedIp => _featureProvider.HasFeature(Features.DedicatedIp) && _featureProvider.HasFeature(Features.DipAppEntry);

        /// <summary>
        /// True when at least one of the four identity defender features is available.
        /// </summary>
        public bool IsIdentityDefenderEnabled => _identityDefenderFeatures.Any(_featureProvider.HasFeature);
        public bool IsIdAlertsEnabled => _featureProvider.HasFeature(Features.IdAlerts);
        public bool IsIdTheftInsuranceEnabled => _featureProvider.HasFeature(Features.IdTheftInsurance);
        public bool IsDataRemovalEnabled => _featureProvider.HasFeature(Features.DataRemoval);
        public bool IsCreditCardScannerEnabled => _featureProvider.HasFeature(Features.CreditCardScanner);

        public void ShowSpeedTest() => _appWindowManager.ShowSpeedTest();

        public void ShowHelp() => _appWindowManager.ShowHelp();

        public void ShowOptions() => _appWindowManager.ShowOptions(false);

        /// <summary>
        /// Repeats the visibility check, so calling the action while the entry is hidden does
        /// nothing.
        /// </summary>
        public void ShowDedicatedIp()
        {
            if (CanShowDedicatedIp)
            {
                _appWindowManager.ShowDedicatedIp();
            }
        }

        public void ShowDiagnostics() => _appWindowManager.ShowDiagnostics();

        public void ShowAbout() => _appWindowManager.ShowAbout();

        public void ShowSimulator() => _appWindowManager.ShowSimulator();

        /// <summary>
        /// Requires both the LiveChat feature and English as the current UI language.
        /// </summary>
        public bool IsLiveChatEnabled => (_featureProvider.HasFeature(Features.LiveChat)) && IsEnglish();

        public bool ShouldShowSimulator => false;

        public bool IsBeta => false;

        public void ReferToFriends() => _browser.OpenUrl(urls => urls.Referral);

        /// <summary>
        /// Marking the entry as used after opening the window clears the badge; the notification
        /// updates the view right away.
        /// </summary>
        public void SetUpOtherDevices()
        {
            _appWindowManager.ShowSetUpOtherDevices();
            _settingsService.IsSetUpOtherDevicesUsed = true;
            NotifyOfPropertyChange(() => IsSetUpOtherDevicesNew);
        }

        /// <summary>
        /// Location selection is allowed only in the NotConnected and Connected states, not in
        /// states in between.
        /// </summary>
        public bool CanSelectLocation => CurrentStatus.IsOneOf(ApplicationStatus.NotConnected, ApplicationStatus.Connected);

        /// <summary>
        /// All four conditions must hold. For example, on a paying plan with a past successful
        /// connection, the entry never opened and no bump visible, the badge shows; opening the
        /// entry once or a visible bump hides it.
        /// </summary>
        public bool IsSetUpOtherDevicesNew => CanSetUpOtherDevices && !_settingsService.IsSetUpOtherDevicesUsed && _settingsService.HasConnectedSuccessfully && SetUpOtherDevicesNewCanBeShown;

        public void SelectLocation() => _appWindowManager.ShowLocationPicker();

        public void OpenSupportWebsite() => _browser.OpenUrl(u => u.Help);

        public void OpenLiveChat() => _browser.OpenUrl(u => u.LiveChat);

        public void OpenIpAddressCheckLink() => _browser.OpenUrl(u => u.HelpIPAddressCheck);

        public void OpenDnsLeakTestLink() => _browser.OpenUrl(u => u.HelpDNSLeakTest);

        public void OpenWebRtcLeakTest() => _browser.OpenUrl(u => u.HelpWebRTCLeakTest);

        public void OpenIdAlerts() => _browser.OpenUrl(u => u.IdAlerts);

        public void OpenIdTheftInsurance() => _browser.OpenUrl(u => u.IdTheftInsurance);

        public void OpenDataRemoval() => _browser.OpenUrl(u => u.DataRemoval);

        public void OpenCreditScanner() => _browser.OpenUrl(u => u.CreditScanner);

        public void SendBetaFeedbackEmail() => _bugReportViewModel.ReportBug();

        public void Quit() => _shell.TryQuit();

        /// <summary>
        /// A visible bump hides the badge, and a hidden bump allows it again; the method completes
        /// synchronously.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(SetupOtherDevicesBumpVisibilityChangedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            SetUpOtherDevicesNewCanBeShown = !message.IsVisible;
        }

        /// <summary>
        /// features holds the changed features; each dependent property is raised only if one of
        /// their types is in its related list.
        /// </summary>
        private void FeatureProviderOnFeatureChanged(System.Collections.Generic.IEnumerable<Feature> features)
        {
            // Takes the property as an expression so NotifyOfPropertyChange can resolve its name.
            void NotifyIfPropertyIsDependentFromFeatures<TProperty>(Expression<Func<TProperty>> property, Features[] relatedFeatures)
            {
                if (features.Any(f => relatedFeatures.Contains(f.Type)))
                {
                    NotifyOfPropertyChange(property);
                }
            }

            NotifyIfPropertyIsDependentFromFeatures(() => CanShowDedicatedIp, new[] { Features.DedicatedIp, Features.DipAppEntry });
            NotifyIfPropertyIsDependentFromFeatures(() => IsLiveChatEnabled, new[] { Features.LiveChat });
            // Uses the shared array so the group property reacts to a change in any of its
            // members.
            NotifyIfPropertyIsDependentFromFeatures(() => IsIdentityDefenderEnabled, _identityDefenderFeatures);
            NotifyIfPropertyIsDependentFromFeatures(() => IsIdAlertsEnabled, new[] { Features.IdAlerts });
            NotifyIfPropertyIsDependentFromFeatures(() => IsIdTheftInsuranceEnabled, new[] { Features.IdTheftInsurance });
            NotifyIfPropertyIsDependentFromFeatures(() => IsDataRemovalEnabled, new[] { Features.DataRemoval });
            NotifyIfPropertyIsDependentFromFeatures(() => IsCreditCardScannerEnabled, new[] { Features.CreditCardScanner });
        }
        /// <summary>
        /// Compares the language service's current language with English; used only by
        /// IsLiveChatEnabled.
        /// </summary>
        private bool IsEnglish() => _languageService.CurrentLanguage == Langs.English;
    }
}
