/*
 * Plain container for the app's outbound web addresses. Every property is a settable Uri that
 * stays null until something assigns it. AppUrlsProvider creates a fresh instance on each build,
 * sets the two referral properties itself, and then hands the object to its builder together with
 * a context.
 */
using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Managers.Urls {
    public class AppUrls : IAppUrls {
        /// <summary>
        /// AllUrls starts as an empty list and this class never adds to it, so its contents depend
        /// on whatever code fills the instance.
        /// </summary>
        public AppUrls() {
            AllUrls = new List<Uri>();
        }

        /// <summary>
        /// Get-only, so the list instance stays the same for the object's life even though its
        /// contents can change.
        /// </summary>
        public IList<Uri> AllUrls { get; }

        /// <summary>
        /// Setters are public, so any holder of the concrete type can replace an address after a
        /// build. Readers should expect null for any address that was never set.
        /// </summary>
        public Uri Login { get; set; }

        public Uri LoginForSubscriptionRenewal { get; set; }

        public Uri LoginForLicenseRenewal { get; set; }

        public Uri Order { get; set; }

        public Uri FixedContactUs { get; set; }

        public Uri ActivationContactUs { get; set; }

        /// <summary>
        /// Referral and ReferralUriFromAccountsTab are the only two that AppUrlsProvider assigns
        /// directly, each as the referral address with a tracking query appended; all others are
        /// left for its builder to assign.
        /// </summary>
        public Uri Referral { get; set; }

        public Uri Help { get; set; }

        public Uri LiveChat { get; set; }

        public Uri IdAlerts { get; set; }

        public Uri IdTheftInsurance { get; set; }

        public Uri DataRemoval { get; set; }

        public Uri CreditScanner { get; set; }

        public Uri HelpError { get; set; }

        public Uri HelpLicenseExpired { get; set; }

        public Uri HelpInAppPaymentFailed { get; set; }

        public Uri HelpAndroidIapPaymentFailed { get; set; }

        public Uri LearnMoreAboutDuplicateLicenses { get; set; }

        public Uri RenewSubscription { get; set; }

        public Uri OrderIOsIap { get; set; }

        public Uri OrderAndroidIap { get; set; }

        public Uri UpgradeAndroidIapSubscription { get; set; }

        public Uri RenewSubscriptionFromAccountScreen { get; set; }

        /// <summary>
        /// Set together with Referral from the same referral address, differing only in the
        /// appended query fragment.
        /// </summary>
        public Uri ReferralUriFromAccountsTab { get; set; }

        public Uri HelpDNSLeakTest { get; set; }

        public Uri HelpIPAddressCheck { get; set; }

        public Uri GetBrowserExtension { get; set; }

        public Uri LearnMoreAboutChromeExtension { get; set; }

        public Uri LearnMoreAboutNetworkOptimization { get; set; }

        public Uri GetChromeLink { get; set; }

        public Uri InstallBrowserExtensionFromNotification { get; set; }

        public Uri GetFirefoxLink { get; set; }

        public Uri UpgradeSubscription { get; set; }

        /// <summary>
        /// The WithEmail variants are independent properties, so setting one never updates its
        /// counterpart without the suffix.
        /// </summary>
        public Uri UpgradeSubscriptionWithEmail { get; set; }

        public Uri UpgradeInAppPurchaseSubscription { get; set; }

        public Uri UpgradeUrlFromTrialExpiredScreen { get; set; }

        public Uri UpgradeUrlFromTrialExpiredScreenWithEmail { get; set; }

        public Uri UpgradeSubscriptionFromAccountScreen { get; set; }

        public Uri UpgradeSubscriptionFromAccountScreenWithEmail { get; set; }

        public Uri RenewSubscriptionFromSubscriptionExpiredNotification { get; set; }

        public Uri RenewSubscriptionFromSubscriptionExpiringNotification { get; set; }

        public Uri ContactSupportNetwork { get; set; }

        public Uri ContactSupportSignIn { get; set; }

        public Uri SetUpOtherDevices { get; set; }

        public Uri HelpWebRTCLeakTest { get; set; }

        public Uri SpeedtestLearnMore { get; set; }

        public Uri ErrorSupport { get; set; }

        public Uri Troubleshoot { get; set; }

        public Uri SysTrayContactUs { get; set; }

        public Uri InstallationFailedContactSupport { get; set; }

        public Uri InstallationFailedTroubleshoot { get; set; }

        public Uri NotActivatedBuyASubscription { get; set; }

        public Uri EngineUnreachableTroubleshoot { get; set; }

        public Uri EngineUnreachableContactUs { get; set; }

        public Uri LearnMoreWeakProtocols { get; set; }

        public Uri LearnMoreTrustedServer { get; set; }

        public Uri FreeTrialUpgradeAppsForEveryDevice { get; set; }

        public Uri FreeTrialUpgradeJustExpired { get; set; }

        public Uri TermsOfService { get; set; }

        public Uri PrivacyPolicy { get; set; }

        public Uri ManageSubscriptionFromAccountScreen { get; set; }

        public Uri FreeTrialRejectedAlreadyHad { get; set; }

        public Uri FreeTrialRejected { get; set; }

        public Uri FreeTrialContactUs { get; set; }

        public Uri LearnMoreAboutNetworkConnections { get; set; }

        public Uri FreeTrialUpgradeOneDayAfterStarted { get; set; }

        public Uri FreeTrialUpgradeTwoDaysAfterExpired { get; set; }

        public Uri FreeTrialUpgradeSevenDaysAfterExpired { get; set; }

        public Uri FreeTrialUpgradeFourteenDaysAfterExpired { get; set; }

        public Uri LearnMoreThreatManager { get; set; }

        public Uri LearnMoreAdvancedProtection { get; set; }

        public Uri LearnMoreLightwayPostQuantum { get; set; }

        public Uri LearnMoreLightway { get; set; }

        public Uri FlufferLearnMore { get; set; }

        public Uri DownloadApp { get; set; }

        public Uri SignInWithKeyNeedHelp { get; set; }

        public Uri SignInWithLinkNeedHelp { get; set; }

        public Uri SignInWithLinkContactSupportNetwork { get; set; }

        public Uri AndroidIapTerms { get; set; }

        public Uri AndroidIapManageSubscription { get; set; }

        public Uri AndroidIapResubscribe { get; set; }

        public Uri PasswordManagerChromeStore { get; set; }

        public Uri NewSubscription { get; set; }

        public Uri Dashboard { get; set; }

        public Uri ReleaseNotes { get; set; }

        public Uri DedicatedIp { get; set; }

        public Uri DedicatedIpSupport { get; set; }

        /// <summary>
        /// Any property added here stays null until some code assigns it, since the constructor
        /// initializes only AllUrls.
        /// </summary>
        public Uri AlririoFreeTrialPayWall { get; set; }
    }
}
