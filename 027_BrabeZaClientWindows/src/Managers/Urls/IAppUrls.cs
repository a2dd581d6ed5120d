using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Managers.Urls
{
    /// <summary>
    /// The members of AppUrls, as its callers use them.
    /// </summary>
    public interface IAppUrls
    {
        /// <summary>
        /// Every member is a settable Uri, so any link may be null or replaced at any time. Read
        /// the property when the link is opened rather than keeping a copy.
        /// </summary>
        IList<Uri> AllUrls { get; }
        Uri Login { get; set; }
        Uri LoginForSubscriptionRenewal { get; set; }
        Uri LoginForLicenseRenewal { get; set; }
        Uri Order { get; set; }
        Uri FixedContactUs { get; set; }
        Uri ActivationContactUs { get; set; }
        Uri Referral { get; set; }
        Uri Help { get; set; }
        Uri LiveChat { get; set; }
        Uri IdAlerts { get; set; }
        Uri IdTheftInsurance { get; set; }
        Uri DataRemoval { get; set; }
        Uri CreditScanner { get; set; }
        Uri HelpError { get; set; }
        Uri HelpLicenseExpired { get; set; }
        Uri HelpInAppPaymentFailed { get; set; }
        Uri HelpAndroidIapPaymentFailed { get; set; }
        Uri LearnMoreAboutDuplicateLicenses { get; set; }
        Uri RenewSubscription { get; set; }
        Uri OrderIOsIap { get; set; }
        Uri OrderAndroidIap { get; set; }
        Uri UpgradeAndroidIapSubscription { get; set; }
        Uri RenewSubscriptionFromAccountScreen { get; set; }
        Uri ReferralUriFromAccountsTab { get; set; }
        Uri HelpDNSLeakTest { get; set; }
        Uri HelpIPAddressCheck { get; set; }
        Uri GetBrowserExtension { get; set; }
        Uri LearnMoreAboutChromeExtension { get; set; }
        Uri LearnMoreAboutNetworkOptimization { get; set; }
        Uri GetChromeLink { get; set; }
        Uri InstallBrowserExtensionFromNotification { get; set; }
        Uri GetFirefoxLink { get; set; }
        Uri UpgradeSubscription { get; set; }
        /// <summary>
        /// The WithEmail entries sit beside their plain counterparts: UpgradeSubscription,
        /// UpgradeUrlFromTrialExpiredScreen and UpgradeSubscriptionFromAccountScreen. When one of a
        /// pair is added or renamed, keep the other in step.
        /// </summary>
        Uri UpgradeSubscriptionWithEmail { get; set; }
        Uri UpgradeInAppPurchaseSubscription { get; set; }
        Uri UpgradeUrlFromTrialExpiredScreen { get; set; }
        Uri UpgradeUrlFromTrialExpiredScreenWithEmail { get; set; }
        Uri UpgradeSubscriptionFromAccountScreen { get; set; }
        Uri UpgradeSubscriptionFromAccountScreenWithEmail { get; set; }
        Uri RenewSubscriptionFromSubscriptionExpiredNotification { get; set; }
        Uri RenewSubscriptionFromSubscriptionExpiringNotification { get; set; }
        Uri ContactSupportNetwork { get; set; }
        Uri ContactSupportSignIn { get; set; }
        Uri SetUpOtherDevices { get; set; }
        Uri HelpWebRTCLeakTest { get; set; }
        /// <summary>
        /// Opened by the speed-test window's LearnMore action through a selector on this property,
        /// so renaming it reaches that call.
        /// </summary>
        Uri SpeedtestLearnMore { get; set; }
        Uri ErrorSupport { get; set; }
        Uri Troubleshoot { get; set; }
        Uri SysTrayContactUs { get; set; }
        Uri InstallationFailedContactSupport { get; set; }
        Uri InstallationFailedTroubleshoot { get; set; }
        Uri NotActivatedBuyASubscription { get; set; }
        Uri EngineUnreachableTroubleshoot { get; set; }
        Uri EngineUnreachableContactUs { get; set; }
        Uri LearnMoreWeakProtocols { get; set; }
        Uri LearnMoreTrustedServer { get; set; }
        Uri FreeTrialUpgradeAppsForEveryDevice { get; set; }
        Uri FreeTrialUpgradeJustExpired { get; set; }
        Uri TermsOfService { get; set; }
        Uri PrivacyPolicy { get; set; }
        Uri ManageSubscriptionFromAccountScreen { get; set; }
        Uri FreeTrialRejectedAlreadyHad { get; set; }
        Uri FreeTrialRejected { get; set; }
        Uri FreeTrialContactUs { get; set; }
        Uri LearnMoreAboutNetworkConnections { get; set; }
        /// <summary>
        /// The trial upgrade prompts each have their own entry: one day after start, and two, seven
        /// and fourteen days after expiry. Each moment can therefore point somewhere different.
        /// </summary>
        Uri FreeTrialUpgradeOneDayAfterStarted { get; set; }
        Uri FreeTrialUpgradeTwoDaysAfterExpired { get; set; }
        Uri FreeTrialUpgradeSevenDaysAfterExpired { get; set; }
        Uri FreeTrialUpgradeFourteenDaysAfterExpired { get; set; }
        Uri LearnMoreThreatManager { get; set; }
        Uri LearnMoreAdvancedProtection { get; set; }
        Uri LearnMoreLightwayPostQuantum { get; set; }
        Uri LearnMoreLightway { get; set; }
        Uri FlufferLearnMore { get; set; }
        Uri DownloadApp { get; set; }
        Uri SignInWithKeyNeedHelp { get; set; }
        Uri SignInWithLinkNeedHelp { get; set; }
        Uri SignInWithLinkContactSupportNetwork { get; set; }
        Uri AndroidIapTerms { get; set; }
        Uri AndroidIapManageSubscription { get; set; }
        Uri AndroidIapResubscribe { get; set; }
        Uri PasswordManagerChromeStore { get; set; }
        Uri NewSubscription { get; set; }
        Uri Dashboard { get; set; }
        Uri ReleaseNotes { get; set; }
        Uri DedicatedIp { get; set; }
        Uri DedicatedIpSupport { get; set; }
        Uri AlririoFreeTrialPayWall { get; set; }
    }
}
