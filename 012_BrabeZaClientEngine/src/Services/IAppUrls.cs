/*
 * Read-only view of the links that AppUrls builds, through which the rest of the client reads
 * them; AppUrls implements every member. Only the eight members at the end also have setters, so
 * holders of this interface can replace those links after they are built.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public interface IAppUrls
    {
        Uri Login { get; }
        Uri LoginNew { get; }
        Uri LoginForSubscriptionRenewal { get; }
        Uri LoginForLicenseRenewal { get; }
        Uri Order { get; }

        Uri FixedContactUs { get; }
        /// <summary>
        /// Null unless BuildUrls was given a non-empty referral that parsed as a URI; the same
        /// holds for ReferralUriFromAccountsTab.
        /// </summary>
        Uri Referral { get; }
        Uri Help { get; }
        Uri HelpError { get; }
        Uri HelpLicenseExpired { get; }
        Uri HelpInAppPaymentFailed { get; }

        Uri LearnMoreAboutDuplicateLicenses { get; }

        Uri RenewSubscription { get; }
        Uri RenewInAppPurchaseSubscription { get; }

        Uri RenewSubsciptionFromAccountScreen { get; }
        Uri ReferralUriFromAccountsTab { get; }

        Uri HelpDNSLeakTest { get; }
        Uri HelpIPAddressCheck { get; }
        Uri LearnMoreAboutChromeExtension { get; }
        Uri LearnMoreAboutNetworkOptimization { get; }
        Uri GetChromeLink { get; }
        Uri InstallBrowserExtensionFromNotification { get; }
        Uri GetBrowserExtension { get; }
        Uri GetFirefoxLink { get; }

        Uri Windows7SP1Link { get; }
        /// <summary>
        /// AppUrls picks this link by whether the operating system is 64-bit.
        /// </summary>
        Uri Windows7_SecurityUpdateLink { get; }

        Uri UpgradeSubscription { get; }
        Uri UpgradeInAppPurchaseSubscription { get; }
        Uri UpgradeUrlFromTrialExpiredScreen { get; }
        Uri UpgradeSubscriptionFromAccountScreen { get; }

        Uri RenewSubscriptionFromSubscriptionExpiredNotification { get; }
        Uri RenewSubscriptionFromSubscriptionExpiringNotification { get; }
        Uri SetUpOtherDevices { get; }
        Uri HelpWebRTCLeakTest { get; }

        Uri ContactSupportNetwork { get; }
        Uri ContactSupportSignIn { get; }
        Uri ActivationCodeSupport { get; }
        Uri CheckConnection { get; }
        Uri SpeedtestLearnMore { get; }
        Uri ErrorSupport { get; }
        Uri Troubleshoot { get; }
        Uri SysTrayContactUs { get; }
        /// <summary>
        /// These two, the two EngineUnreachable links and several others such as FreeTrialRejected
        /// hold a literal {0} from their template; AppUrls does not fill it in.
        /// </summary>
        Uri InstallationFailedContactSupport { get; }
        Uri InstallationFailedTroubleshoot { get; }
        Uri NotActivatedBuyASubscription { get; }
        Uri EngineUnreachableTroubleshoot { get; }
        Uri EngineUnreachableContactUs { get; }

        Uri LearnMoreWeakProtocols { get; }

        Uri ManageSubsciptionFromAccountScreen { get; }

        Uri TermsOfService { get; }
        Uri PrivacyPolicy { get; }
        Uri FreeTrialRejectedAlreadyHad { get; }
        Uri FreeTrialRejected { get; }
        Uri FreeTrialContactUs { get; }

        /// <summary>
        /// Each of these eight settable links comes from a template with {0} in signup[email]. Not
        /// every templated link is settable: FreeTrialRejected, for one, is read-only here.
        /// </summary>
        Uri FreeTrialUpgradeAppsForEveryDevice { get; set; }
        Uri FreeTrialUpgradeOneDayBeforeExpire { get; set; }
        Uri FreeTrialUpgradeJustExpired { get; set; }
        Uri FreeTrialUpgradeExpiredTwoDaysAgo { get; set; }
        Uri FreeTrialUpgradeExpiredSevenDaysAgo { get; set; }

        Uri UpgradeSubscriptionWithEmail { get; set; }
        Uri UpgradeUrlFromTrialExpiredScreenWithEmail { get; set; }
        Uri UpgradeSubscriptionFromAccountScreenWithEmail { get; set; }
    }
}
