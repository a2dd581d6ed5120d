/*
 * Backs the regular trial-expired screen, with actions to upgrade or to go on to entering an
 * activation code. The upgrade target depends first on the in-app purchase type of the current
 * subscription. If no store case applies, it depends on whether the OEM settings use the new trial
 * flow. For OEM builds it also watches network data and clears the unsecured-network-startup flag
 * once the device is no longer on an unsecured Wi-Fi network. The money-back option is refreshed
 * on each activation from the subscription's IAP status.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Utils;

using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using System.Web;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class FreeTrialExpiredRegularViewModel : StateWithDefaultTransitionViewModel, IFreeTrialExpiredRegularViewModel
    {
        private readonly ISubscriptionService _subscriptionService;
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        private bool _isUnsecuredNetworkStartup;
        private string _unsecuredNetworkName;
        private bool _canShowMoneyBack;
        
        public FreeTrialExpiredRegularViewModel(ISubscriptionService subscriptionService,
                                                IUserWebBrowser browser,
                                                ISettingsService settingsService,
                                                IApplicationCoreService applicationCoreService,
                                                ISyncContext syncContext)
        {
            _subscriptionService = subscriptionService ?? throw new ArgumentNullException(nameof(subscriptionService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));

            // Only OEM builds subscribe to network changes; otherwise IsUnsecuredNetworkStartup
            // changes only when set from outside.
            if (_settingsService.Oem.IsOem)
            {
                applicationCoreService
                    .ObserveProperty(x => x.NetworkData)
                    .Where(x => x != null)
                    .ObserveOn(syncContext.DispatcherScheduler)
                    .Subscribe(x =>
                    {
                        // The flag is cleared, never set, here: any network other than an
                        // unsecured Wi-Fi (a secured Wi-Fi or a non-Wi-Fi type) turns it off, and
                        // it stays off.
                        if (!(x.NetworkType == NetworkType.NetworkTypeWifi && !x.Secured) && IsUnsecuredNetworkStartup)
                        {
                            IsUnsecuredNetworkStartup = false;
                        }
                    });
            }
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            // True unless the subscription is an in-app purchase; a missing subscription or a null
            // IsIap also counts as true.
            CanShowMoneyBack = _subscriptionService.Subscription?.IsIap != true;
        }

        public bool IsUnsecuredNetworkStartup
        {
            get => _isUnsecuredNetworkStartup;
            set => this.SetProperty(ref _isUnsecuredNetworkStartup, value);
        }
        
        public string UnsecuredNetworkName
        {
            get => _unsecuredNetworkName;
            set => this.SetProperty(ref _unsecuredNetworkName, value);
        }

        public bool CanShowMoneyBack
        {
            get => _canShowMoneyBack;
            set => this.SetProperty(ref _canShowMoneyBack, value);
        }

        public void UpgradeNow()
        {
            // A null subscription gives a null IapType, which matches no case, so like
            // IapType.None it falls through to the web upgrade flow below; Android, iOS and
            // Unknown purchases return after opening their store upgrade page.
            switch (_subscriptionService.Subscription?.IapType)
            {
                case IapType.None:
                    break;
                case IapType.Android:
                    _browser.OpenUrl(u => u.UpgradeAndroidIapSubscription);
                    return;
                case IapType.IOs:
                case IapType.Unknown:
                    _browser.OpenUrl(u => u.UpgradeInAppPurchaseSubscription);
                    return;
            }

            if (!_settingsService.Oem.IsNewTrialFlow)
            {
                _browser.OpenUrl(u => new Uri(string.Format(u.UpgradeUrlFromTrialExpiredScreenWithEmail.OriginalString,
                    HttpUtility.UrlEncode(_settingsService.Oem.FreeTrialEmail))));
            }
            else
            {
                _browser.OpenUrl(u => u.UpgradeUrlFromTrialExpiredScreen);
            }
        }

        public void EnterActivationCode()
        {
            // Uses the base class's default transition, which leads on to entering an activation
            // code.
            ExecuteDefaultTransition();
        }
    }
}
