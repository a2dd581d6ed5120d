/*
 * Builds the client's table of web links. BuildUp resolves a fixed relative path and query against
 * Root for most links. It assigns a few outside links, including an OS-dependent Windows 7 update
 * page, as absolute Uris. Each relative link goes through SetField, which reads the property's
 * current value and writes a new Uri only when that value is null, so a caller can set any such
 * property before BuildUp to override it. Root must be assigned before BuildUp runs;
 * AppUrlsProvider sets it and then calls BuildUp once per new instance.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using BrabeZa.Utils;
using Common.Logging;

namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Every link is a public get/set property so the provider can set Root, the referral links and
    /// any override before BuildUp; IAppUrls exposes nearly all of them, mostly read-only.
    /// </summary>
    public class AppUrls : IAppUrls 
    {
        private static readonly ILog Log = LogManager.GetLogger<AppUrls>();
        /// <summary>
        /// Base for every relative link in BuildUp. Joining follows standard URI resolution, so
        /// Root's last path segment is replaced unless it ends with '/': with a Root path of /app,
        /// 'support/' gives /support/, while /app/ gives /app/support/. A Root of only scheme and
        /// host gives that host's /support/.
        /// </summary>
        public Uri Root { get; set; }

        /// <summary>
        /// Calling BuildUp a second time leaves every SetField property unchanged, since none is
        /// null any more, and only logs each as overridden. Changing Root between calls therefore
        /// does not move those links, while the absolute links below are reassigned on each call.
        /// </summary>
        public void BuildUp()
        {
            // Root is logged before any link is built, so a later failure in the build can be
            // matched to the root it used.
            Log.Debug(string.Format("Building up URLs. Root: {0}", Root));
            // The order of these calls does not matter, because each SetField reads and writes
            // only the property its lambda names.
            SetField(() => Login, "sessions/new?utm_medium=apps&utm_source=windows_app");
            SetField(() => LoginNew, "sessions/new");
            SetField(() => RenewSubscription, "subscriptions");
            SetField(() => RenewInAppPurchaseSubscription, "order?payment_method=ios-iap");
            SetField(() => LoginForSubscriptionRenewal, "sessions/new?utm_campaign=reactivation&utm_content=subscriptionexpired_buynewsubscription&utm_medium=apps&utm_source=windows_app");
            SetField(() => LoginForLicenseRenewal, "sessions/new?utm_source=windows_app&utm_medium=apps&utm_campaign=reactivation&utm_content=licenseexpired_buynewsubscription");
            SetField(() => Order, "order?utm_campaign=buy_subscription&utm_medium=apps&utm_source=windows_app&utm_content=appmenu_options_general_buyanothersubscription");
            SetField(() => Help, "support/?utm_campaign=get_help&utm_medium=apps&utm_source=windows_app&utm_content=appmenu_help_supportwebsite");
            SetField(() => HelpError, "support/?utm_campaign=error&utm_medium=apps&utm_source=windows_app&utm_content=errorscreen_contactus");
            SetField(() => HelpLicenseExpired, "support/?utm_campaign=reactivation&utm_medium=apps&utm_source=windows_app&utm_content=licenseexpired_contactus");
            // The '#payment-failed' fragment is kept after the join, because relative resolution
            // takes the fragment from the relative reference.
            SetField(() => HelpInAppPaymentFailed, @"support/troubleshooting/ios-in-app-purchases/#payment-failed");
            SetField(() => FixedContactUs, "support/?utm_medium=apps&utm_source=windows_app");
            SetField(() => ActivationContactUs, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationscreen_contactus");
            SetField(() => LearnMoreAboutDuplicateLicenses, "features/simultaneous-device-policy?utm_campaign=device_use_policy&utm_medium=apps&utm_source=windows_app&utm_content=learnmore");
            SetField(() => RenewSubsciptionFromAccountScreen, "subscriptions?utm_medium=apps&utm_source=windows_app&utm_campaign=renew_subscription&utm_content=account_screen_renew_now_button");
            SetField(() => ManageSubsciptionFromAccountScreen, "subscriptions");
            SetField(() => HelpIPAddressCheck, "what-is-my-ip?utm_source=windows_app&utm_medium=apps&utm_campaign=ip_address_checker&utm_content=bob_hamburger_ip_address_checker");
            SetField(() => HelpDNSLeakTest, "dns-leak-test?utm_source=windows_app&utm_medium=apps&utm_campaign=dns_leak_test&utm_content=bob_hamburger_dns_leak_test");
            SetField(() => GetBrowserExtension, "get-browser-extension?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=preferences_button_get_browser_extension");
            SetField(() => LearnMoreAboutChromeExtension, "support/vpn-setup/brabeza-browser-extension/?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=preferences_button_learn_more");
            SetField(() => LearnMoreAboutNetworkOptimization, "support/troubleshooting/windows-app-optimize-network/?utm_campaign=advanced_settings&utm_medium=apps&utm_source=windows_app&utm_content=network_settings_learn_more");
            // Absolute links are assigned directly rather than through SetField. They do not
            // depend on Root, and they overwrite any value set before BuildUp.
            GetChromeLink = new Uri("https://www.google.com/chrome/");
            SetField(() => InstallBrowserExtensionFromNotification, "get-browser-extension?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=green_notification_bar");
            GetFirefoxLink = new Uri("https://www.mozilla.org/en-US/firefox/new/");
            Windows7SP1Link = new Uri("http://windows.microsoft.com/windows7sp1");
            // The page is chosen by the bitness of the operating system, not of this process, so a
            // 32-bit process on 64-bit Windows gets the first link.
            if (Environment.Is64BitOperatingSystem)
            {
                Windows7_SecurityUpdateLink = new Uri("https://www.microsoft.com/en-us/download/details.aspx?id=46148");
            }
            else
            {
                Windows7_SecurityUpdateLink = new Uri("https://www.microsoft.com/en-us/download/details.aspx?id=46078");
            }

            SetField(()=> UpgradeSubscription, "order?source=free-trial&utm_campaign=free_trial&utm_content=mainscreen_upgrade_now&utm_medium=apps&utm_source=windows_app");
            // The {0} in this template is carried literally into the resulting Uri; nothing in
            // this class fills it in.
            SetField(()=> UpgradeSubscriptionWithEmail, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial&utm_content=promobar_free_trial_upgrade_now&utm_medium=apps&utm_source=windows_app");
            SetField(() => UpgradeInAppPurchaseSubscription, "order?source=free-trial&payment_method=ios-iap");
            SetField(()=> UpgradeUrlFromTrialExpiredScreen, "order?source=free-trial&utm_campaign=free_trial&utm_content=free_trial_expired_screen&utm_medium=apps&utm_source=windows_app");
            SetField(() => UpgradeUrlFromTrialExpiredScreenWithEmail, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial&utm_content=get_subscription_free_trial_expired&utm_medium=apps&utm_source=windows_app");
            SetField(()=> UpgradeSubscriptionFromAccountScreen, "order?source=free-trial&utm_campaign=free_trial&utm_content=account_screen_upgrade-now_button&utm_medium=apps&utm_source=windows_app");
            SetField(() => UpgradeSubscriptionFromAccountScreenWithEmail, "order?signup[email]={0}&source=free-trial&&utm_campaign=free_trial&utm_content=promobar_free_trial_upgrade_now&utm_medium=apps&utm_source=windows_app");
            SetField(()=> RenewSubscriptionFromSubscriptionExpiredNotification, "order?utm_source=windows_app&utm_medium=apps&utm_campaign=notifications&utm_content=subscription_expired_notifications");
            SetField(()=> RenewSubscriptionFromSubscriptionExpiringNotification, "sessions/new?utm_medium=apps&utm_source=windows_app&utm_campaign=notifications&utm_content=subscription_expiring_soon_notifications");
            SetField(()=> SetUpOtherDevices, "setup?utm_source=windows_app&utm_campaign=vpn_software&utm_content=bob_hamburger_getbrabezaotherdevices_getstarted&utm_medium=apps");
            SetField(()=> HelpWebRTCLeakTest, "webrtc-leak-test?utm_source=windows_app&utm_medium=apps&utm_campaign=webrtc_leak_test&utm_content=bob_hamburger_webrtc_leak_test");
            SetField(()=> ContactSupportNetwork, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationcode_network_error");
            SetField(()=> ContactSupportSignIn, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationcode_invalid_code_error");
            SetField(()=> ActivationCodeSupport, "sign-in?reason=get_activation_code&utm_campaign=get_activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activation_code");
            SetField(()=> CheckConnection, "support/troubleshooting/cant-activate/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=sign_in_network_error");
            SetField(()=> SpeedtestLearnMore, "what-is-vpn/vpn-speed-test?utm_campaign=speed_test_blog&utm_medium=apps&utm_source=windows_app&utm_content=speedtest_learn_more");
            SetField(()=> ErrorSupport, "support/");
            SetField(()=> Troubleshoot, "support/troubleshooting/engine-unavailable/");
            SetField(()=> SysTrayContactUs, "support/?utm_campaign=error&utm_medium=apps&utm_source=windows_app&utm_content=something_went_wrong_systray");
            // Here the placeholder sits inside utm_content rather than in signup[email], as it
            // also does in the two EngineUnreachable links.
            SetField(()=> InstallationFailedContactSupport, "support/?utm_campaign=app_installation_error&utm_medium=apps&utm_source=windows_app&utm_content=contact_support_app_{0}");
            SetField(()=> InstallationFailedTroubleshoot, "support/troubleshooting/windows-installer-errors/?utm_campaign=app_installation_error&utm_medium=apps&utm_source=windows_app&utm_content=troubleshooting_app_{0}");
            SetField(()=> NotActivatedBuyASubscription, "order?utm_source=windows_app&utm_medium=apps&utm_campaign=app_buy_subscription&utm_content=not_activated_buy_a_subscription");
            SetField(()=> EngineUnreachableContactUs, "support/?utm_campaign=engine_unavailable&utm_medium=apps&utm_source=windows_app&utm_content=contact_support_app_{0}");
            SetField(()=> EngineUnreachableTroubleshoot, "support/troubleshooting/engine-unavailable/?utm_campaign=engine_unavailable&utm_medium=apps&utm_source=windows_app&utm_content=troubleshoot_app_{0}");
            SetField(()=> LearnMoreWeakProtocols, "support/troubleshooting/failed-connection/#change-protocol");
            SetField(()=> FreeTrialUpgradeAppsForEveryDevice, "order?signup[email]={0}&source=free-trial&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial-notifications&utm_content=set-up-other-devices");
            SetField(()=> FreeTrialUpgradeOneDayBeforeExpire, "order?signup[email]={0}&source=free-trial&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial-notifications&utm_content=trial-ending-in-24h");
            SetField(()=> FreeTrialUpgradeJustExpired, "order?signup[email]={0}&source=free-triald&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial-notifications&utm_content=trial-expired");
            SetField(()=> FreeTrialUpgradeExpiredTwoDaysAgo, "order?signup[email]={0}&source=free-trial&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial-notifications&utm_content=trial-expired-2-days-ago");
            SetField(()=> FreeTrialUpgradeExpiredSevenDaysAgo, "order?signup[email]={0}&source=free-trial&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial-notifications&utm_content=trial-expired-7-days-ago");
            SetField(()=> TermsOfService, "tos?utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial&utm_content=terms_of_service");
            SetField(()=> PrivacyPolicy, "privacy-policy?utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial&utm_content=privacy_policy");
            SetField(()=> FreeTrialRejectedAlreadyHad, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial_rejected&utm_content=windows_error_freetrial_buynow&utm_medium=apps&utm_source=windows_app");
            SetField(()=> FreeTrialRejected, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial_rejected&utm_content=windows_error_freetrial_buynow&utm_medium=apps&utm_source=windows_app");
            SetField(()=> FreeTrialContactUs, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=free_trial_network_error");
        }

        /// <summary>
        /// Sets the property named by the lambda to Root joined with relUrl, but only while that
        /// property is null. The lambda is both run, to read the current value, and inspected, to
        /// find which property to write. It must therefore be a plain read of a property of this
        /// instance, as every call in BuildUp is.
        /// </summary>
        private void SetField(Expression<Func<Uri>> what, string relUrl)
        {
            // Compiles the expression tree into a delegate on every call and runs it; the result
            // is the property's current value.
            var link = what.Compile().Invoke();
            // The cast requires the member found in the expression to be a property; SetValue
            // below writes it on this instance.
            var prop = (PropertyInfo)what.GetMemberInfo();
            // A non-null value means something already set this property, so that value is kept
            // and only logged.
            if (link == null)
            {
                // relUrl is parsed with UriKind.Relative, so an absolute string would throw here.
                // The join then follows the rules described at Root; for example, the default root
                // plus 'support/' gives that host's /support/ with the query kept as written.
                var url = new Uri(Root, new Uri(relUrl, UriKind.Relative));
                prop.SetValue(this, url);
            }
            else
            {
                // The callback overload of Common.Logging's Debug formats the message only when
                // debug logging is enabled.
                Log.Debug((h) => h("SetField: overridden: {0}={1}", prop.Name, link));
            }
        }

        public Uri Login { get; set; }
        public Uri LoginNew { get; set; }
        public Uri LoginForSubscriptionRenewal { get; set; }
        public Uri LoginForLicenseRenewal { get; set; }
        public Uri Order { get; set; }
        public Uri FixedContactUs { get; set; }
        /// <summary>
        /// BuildUp fills this link, but it is not part of IAppUrls, so only code holding an AppUrls
        /// can read it.
        /// </summary>
        public Uri ActivationContactUs { get; set; }
        /// <summary>
        /// BuildUp never sets Referral or ReferralUriFromAccountsTab. AppUrlsProvider.BuildUrls
        /// sets them from a non-empty referral; otherwise they stay null.
        /// </summary>
        public Uri Referral { get; set; }
        public Uri Help { get; set; }
        public Uri HelpError { get; set; }
        public Uri HelpLicenseExpired { get; set; }
        public Uri HelpInAppPaymentFailed { get; set; }
        public Uri LearnMoreAboutDuplicateLicenses { get; set; }
        public Uri RenewSubscription { get; set; }
        public Uri RenewInAppPurchaseSubscription { get; set; }
        public Uri RenewSubsciptionFromAccountScreen { get; set; }
        public Uri ReferralUriFromAccountsTab { get; set; }
        public Uri HelpDNSLeakTest { get; set; }
        public Uri HelpIPAddressCheck { get; set; }
        public Uri GetBrowserExtension { get; set; }
        public Uri LearnMoreAboutChromeExtension { get; set; }
        public Uri LearnMoreAboutNetworkOptimization { get; set; }
        public Uri GetChromeLink { get; set; }
        public Uri InstallBrowserExtensionFromNotification { get; set; }
        public Uri GetFirefoxLink { get; set; }
        public Uri Windows7SP1Link { get; set; }
        public Uri Windows7_SecurityUpdateLink { get; set; }
        public Uri UpgradeSubscription { get; set; }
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
        public Uri ActivationCodeSupport { get; set; }
        public Uri SetUpOtherDevices { get; set; }
        public Uri HelpWebRTCLeakTest { get; set; }
        public Uri CheckConnection { get; set; }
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
        public Uri FreeTrialUpgradeAppsForEveryDevice { get; set; }
        public Uri FreeTrialUpgradeOneDayBeforeExpire { get; set; }
        public Uri FreeTrialUpgradeJustExpired { get; set; }
        public Uri FreeTrialUpgradeExpiredTwoDaysAgo { get; set; }
        public Uri FreeTrialUpgradeExpiredSevenDaysAgo { get; set; }
        public Uri TermsOfService { get; set; }
        public Uri PrivacyPolicy { get; set; }
        public Uri ManageSubsciptionFromAccountScreen { get; set; }
        public Uri FreeTrialRejectedAlreadyHad { get; set; }
        public Uri FreeTrialRejected { get; set; }
        public Uri FreeTrialContactUs { get; set; }
    }
}
