/*
 * Fills every unset URL property of an AppUrls object with an absolute Uri, using the site root,
 * locale, OEM data and store flag in an AppUrlsContext. BuildUp first stores the context and works
 * out a plain and a locale-prefixed root, then makes one SetField call per property, passing a
 * relative path with query string or, when flagged, an absolute address. SetField reads the
 * property's current value through the expression and keeps any value already there. Otherwise it
 * resolves the path against one of the two roots, assigns it through reflection and adds it to
 * AppUrls.AllUrls. The root fields and context are set only by BuildUp, so SetField relies on
 * BuildUp running first.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Common.Logging;
using BrabeZa.Utils;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Managers.Urls
{
    /// <summary>
    /// Holds per-call state in instance fields, so each BuildUp overwrites the roots and context
    /// that later SetField calls read.
    /// </summary>
    public class AppUrlBuilder : IAppUrlBuilder
    {
        private static readonly ILog Log = LogManager.GetLogger<AppUrlBuilder>();

        /// <summary>
        /// Read only in BuildUp, where IsMsStoreOriginal picks the address used for
        /// NotActivatedBuyASubscription.
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Unprefixed site root, taken as given from context.Root. SetField uses it for support
        /// paths when the language has no localized support pages, and when localize is false.
        /// </summary>
        private Uri _rootUri;
        /// <summary>
        /// Root with the locale path segment appended, or the same Uri as _rootUri for the default
        /// language.
        /// </summary>
        private Uri _localizedRootUri;

        /// <summary>
        /// Kept so that SetField can read Language.UseLocalizedSupportUrls while it picks a root.
        /// </summary>
        private AppUrlsContext _context;

        public AppUrlBuilder(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        /// <summary>
        /// Properties that already hold a Uri are left alone and are not added to AllUrls again. A
        /// second call on the same AppUrls therefore changes nothing.
        /// </summary>
        public void BuildUp(AppUrls appUrls, AppUrlsContext context)
        {
            _context = context;
            _rootUri = context.Root;
            _localizedRootUri = context.IsDefaultLanguage ? context.Root : new Uri(context.Root, $"{context.Language.UrlLocale}/");

            // True only when an Oem block exists and reports IsOem. oemManufacturer below is
            // worked out separately and is used only in the isOem branches.
            var isOem = context.Oem != null && context.Oem.IsOem;
            // Unknown maps to an empty name, as does a missing Oem block, so for Unknown the OEM
            // links below carry campaign and path values like "-free-trial" and "tos-". Other
            // manufacturers give their lowercased enum name, for example a value named Acme
            // becomes "acme".
            var oemManufacturer = context.Oem != null && context.Oem.Manufacturer != Settings.OemManufacturer.Unknown
                ? context.Oem.Manufacturer.ToString().ToLower()
                : "";

            Log.Debug($"Building up URLs. Root: {context.Root}");

            // Each lambda names the target property for SetField. It must read a property of
            // appUrls, because SetField casts its member to PropertyInfo and writes through it.
            SetField(appUrls, () => appUrls.Login, "sign-in");
            SetField(appUrls, () => appUrls.RenewSubscription, "subscriptions");
            SetField(appUrls, () => appUrls.OrderIOsIap, "order?payment_method=ios-iap");
            SetField(appUrls, () => appUrls.OrderAndroidIap, "order?payment_method=googleplay-iap");
            SetField(appUrls, () => appUrls.UpgradeAndroidIapSubscription, "order?source=free-trial&payment_method=googleplay-iap");
            SetField(appUrls, () => appUrls.LoginForSubscriptionRenewal, "sign-in?utm_campaign=reactivation&utm_content=subscriptionexpired_buynewsubscription&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.LoginForLicenseRenewal, "sign-in?utm_source=windows_app&utm_medium=apps&utm_campaign=reactivation&utm_content=licenseexpired_buynewsubscription");
            SetField(appUrls, () => appUrls.Order, "order?utm_campaign=buy_subscription&utm_medium=apps&utm_source=windows_app&utm_content=appmenu_options_general_buyanothersubscription");
            SetField(appUrls, () => appUrls.Help, "support/?utm_campaign=get_help&utm_medium=apps&utm_source=windows_app&utm_content=appmenu_help_supportwebsite");
            SetField(appUrls, () => appUrls.LiveChat, "support/?utm_campaign=live-chat&utm_medium=apps&utm_source=windows_app&utm_content=menu_help_livechat#open-chat");
            SetField(appUrls, () => appUrls.IdAlerts, "id-defender/id-alerts?utm_campaign=idp-alerts&utm_medium=apps&utm_source=windows_app&utm_content=menu_idp-alerts");
            SetField(appUrls, () => appUrls.IdTheftInsurance, "id-defender/id-theft-insurance?utm_campaign=idp-insurance&utm_medium=apps&utm_source=windows_app&utm_content=menu_idp-insurance");
            SetField(appUrls, () => appUrls.DataRemoval, "id-defender/data-removal?utm_campaign=pip-alerts&utm_medium=apps&utm_source=windows_app&utm_content=menu_pip-removal");
            SetField(appUrls, () => appUrls.CreditScanner, "id-defender/credit-scanner?utm_campaign=pip-alerts&utm_medium=apps&utm_source=windows_app&utm_content=menu_credit_scanner");
            SetField(appUrls, () => appUrls.HelpError, "support/?utm_campaign=error&utm_medium=apps&utm_source=windows_app&utm_content=errorscreen_contactus");
            SetField(appUrls, () => appUrls.HelpLicenseExpired, "support/?utm_campaign=reactivation&utm_medium=apps&utm_source=windows_app&utm_content=licenseexpired_contactus");
            SetField(appUrls, () => appUrls.HelpInAppPaymentFailed, "support/troubleshooting/ios-in-app-purchases/#payment-failed");
            SetField(appUrls, () => appUrls.HelpAndroidIapPaymentFailed, "support/troubleshooting/play-store-subscriptions/#payment-failed");
            SetField(appUrls, () => appUrls.FixedContactUs, "support/?utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.ActivationContactUs, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationscreen_contactus");
            SetField(appUrls, () => appUrls.LearnMoreAboutDuplicateLicenses, "features/simultaneous-device-policy?utm_campaign=device_use_policy&utm_medium=apps&utm_source=windows_app&utm_content=learnmore");
            SetField(appUrls, () => appUrls.RenewSubscriptionFromAccountScreen, "subscriptions?utm_medium=apps&utm_source=windows_app&utm_campaign=renew_subscription&utm_content=account_screen_renew_now_button");
            SetField(appUrls, () => appUrls.ManageSubscriptionFromAccountScreen, "subscriptions");
            SetField(appUrls, () => appUrls.HelpIPAddressCheck, "what-is-my-ip?utm_source=windows_app&utm_medium=apps&utm_campaign=ip_address_checker&utm_content=bob_hamburger_ip_address_checker");
            SetField(appUrls, () => appUrls.HelpDNSLeakTest, "dns-leak-test?utm_source=windows_app&utm_medium=apps&utm_campaign=dns_leak_test&utm_content=bob_hamburger_dns_leak_test");
            SetField(appUrls, () => appUrls.GetBrowserExtension, "get-browser-extension?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=preferences_button_get_browser_extension");
            SetField(appUrls, () => appUrls.LearnMoreAboutChromeExtension, "support/vpn-setup/brabeza-browser-extension/?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=preferences_button_learn_more");
            SetField(appUrls, () => appUrls.LearnMoreAboutNetworkOptimization, "support/troubleshooting/windows-app-optimize-network/?utm_campaign=advanced_settings&utm_medium=apps&utm_source=windows_app&utm_content=network_settings_learn_more");
            // The true flag marks an absolute address, which SetField parses as is and does not
            // join to either root. An absolute string passed without the flag would fail as a
            // relative Uri.
            SetField(appUrls, () => appUrls.GetChromeLink, "https://www.google.com/chrome/", true);
            SetField(appUrls, () => appUrls.InstallBrowserExtensionFromNotification, "get-browser-extension?utm_source=windows_app&utm_medium=apps&utm_campaign=get_browser_extension&utm_content=green_notification_bar");
            SetField(appUrls, () => appUrls.GetFirefoxLink, "https://www.mozilla.org/en-US/firefox/new/", true);
            SetField(appUrls, () => appUrls.UpgradeSubscription, "order?source=free-trial&utm_campaign=free_trial&utm_content=mainscreen_upgrade_now&utm_medium=apps&utm_source=windows_app");
            // Stays empty when AffiliateId is null, empty or whitespace, so OEM links then carry
            // no a_fid parameter at all.
            var oemAffiliate = "";
            if (!string.IsNullOrWhiteSpace(context.Oem?.AffiliateId))
            {
                // The affiliate id is lowercased and prefixed with its own separator, so "AB12"
                // becomes "&a_fid=ab12". It can then be spliced straight after another parameter.
                oemAffiliate = "&a_fid=" + context.Oem?.AffiliateId.ToLower();
            }

            // In the interpolated OEM string the doubled braces give a literal {0}, the same
            // placeholder the plain literal carries. For a manufacturer named Acme with affiliate
            // "AB12", the OEM link reads
            // "order?signup[email]={0}&source=free-trial&a_fid=ab12&utm_campaign=acme-free-trial&..."
            // and keeps the rest unchanged.
            SetField(appUrls, () => appUrls.UpgradeSubscriptionWithEmail, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=promobar_free_trial_upgrade_now&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial&utm_content=promobar_free_trial_upgrade_now&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.UpgradeInAppPurchaseSubscription, "order?source=free-trial&payment_method=ios-iap");
            SetField(appUrls, () => appUrls.UpgradeUrlFromTrialExpiredScreen, "order?source=free-trial&utm_campaign=free_trial&utm_content=free_trial_expired_screen&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.UpgradeUrlFromTrialExpiredScreenWithEmail, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=get_subscription_free_trial_expired&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial&utm_content=get_subscription_free_trial_expired&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.UpgradeSubscriptionFromAccountScreen, "order?source=free-trial&utm_campaign=free_trial&utm_content=account_screen_upgrade-now_button&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.UpgradeSubscriptionFromAccountScreenWithEmail, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=account_screen_upgrade_now&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial&utm_content=account_screen_upgrade_now&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.RenewSubscriptionFromSubscriptionExpiredNotification, "order?utm_source=windows_app&utm_medium=apps&utm_campaign=notifications&utm_content=subscription_expired_notifications");
            SetField(appUrls, () => appUrls.RenewSubscriptionFromSubscriptionExpiringNotification, "sign-in?utm_medium=apps&utm_source=windows_app&utm_campaign=notifications&utm_content=subscription_expiring_soon_notifications");
            SetField(appUrls, () => appUrls.SetUpOtherDevices, "setup?utm_source=windows_app&utm_campaign=vpn_software&utm_content=bob_hamburger_getbrabezaotherdevices_getstarted&utm_medium=apps");
            SetField(appUrls, () => appUrls.HelpWebRTCLeakTest, "webrtc-leak-test?utm_source=windows_app&utm_medium=apps&utm_campaign=webrtc_leak_test&utm_content=bob_hamburger_webrtc_leak_test");
            SetField(appUrls, () => appUrls.ContactSupportNetwork, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationcode_network_error");
            SetField(appUrls, () => appUrls.ContactSupportSignIn, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=activationcode_invalid_code_error");
            SetField(appUrls, () => appUrls.SpeedtestLearnMore, "support/troubleshooting/what-is-speed-test/?utm_campaign=speed_test&utm_medium=apps&utm_source=windows_app&utm_content=speedtest_learn_more");
            SetField(appUrls, () => appUrls.ErrorSupport, "support/");
            SetField(appUrls, () => appUrls.Troubleshoot, "support/troubleshooting/engine-unavailable/");
            SetField(appUrls, () => appUrls.SysTrayContactUs, "support/?utm_campaign=error&utm_medium=apps&utm_source=windows_app&utm_content=something_went_wrong_systray");
            SetField(appUrls, () => appUrls.InstallationFailedContactSupport, "support/?utm_campaign=app_installation_error&utm_medium=apps&utm_source=windows_app&utm_content=contact_support_app_{0}");
            SetField(appUrls, () => appUrls.InstallationFailedTroubleshoot, "support/troubleshooting/windows-installer-errors/?utm_campaign=app_installation_error&utm_medium=apps&utm_source=windows_app&utm_content=troubleshooting_app_{0}");
            // For the store build, the same flag both chooses the external absolute address and
            // tells SetField to treat it as a full address. Other builds get a relative order path
            // under the localized root.
            SetField(appUrls, () => appUrls.NotActivatedBuyASubscription, _settingsService.IsMsStoreOriginal ? "https://go.vendor.example/c/5689606/2203060/16063" : "order?utm_source=windows_app&utm_medium=apps&utm_campaign=app_buy_subscription&utm_content=not_activated_buy_a_subscription", _settingsService.IsMsStoreOriginal);
            SetField(appUrls, () => appUrls.EngineUnreachableContactUs, "support/?utm_campaign=engine_unavailable&utm_medium=apps&utm_source=windows_app&utm_content=contact_support_app_{0}");
            SetField(appUrls, () => appUrls.EngineUnreachableTroubleshoot, "support/troubleshooting/engine-unavailable/?utm_campaign=engine_unavailable&utm_medium=apps&utm_source=windows_app&utm_content=troubleshoot_app_{0}");
            SetField(appUrls, () => appUrls.LearnMoreAboutNetworkConnections, "support/troubleshooting/trusted-networks/?utm_source=windows_app&utm_medium=apps&utm_campaign=trusted_networks&utm_content=learn_more");
            SetField(appUrls, () => appUrls.LearnMoreWeakProtocols, "what-is-vpn/protocols/l2tp?utm_source=windows_app&utm_medium=apps&utm_campaign=l2tp_protocol&utm_content=options_button_learn_more");
            SetField(appUrls, () => appUrls.LearnMoreTrustedServer, "features/trustedserver?utm_source=windows_app&utm_medium=apps&utm_campaign=trustedserver&utm_content=trusted_server_promo_protocol_screen");
            // Same OEM pattern as the upgrade links above. The affiliate parameter follows source,
            // and the campaign carries the manufacturer name.
            SetField(appUrls, () => appUrls.FreeTrialUpgradeAppsForEveryDevice, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_source=windows_app&utm_medium=apps&utm_campaign={oemManufacturer}-free-trial&utm_content=notification-trial-ending-in-24h" : "order?signup[email]={0}&source=free-trial&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial&utm_content=notification-trial-ending-in-24h");
            // In the OEM branch the manufacturer name goes into source as well as into the
            // campaign, for example source=acme-free-trial for Acme.
            SetField(appUrls, () => appUrls.FreeTrialUpgradeJustExpired, isOem ? $"order?signup[email]={{0}}&source={oemManufacturer}-free-trial{oemAffiliate}&utm_source=windows_app&utm_medium=apps&utm_campaign={oemManufacturer}-free-trial&utm_content=notification-trial-expired" : "order?signup[email]={0}&source=free-triald&utm_source=windows_app&utm_medium=apps&utm_campaign=free-trial&utm_content=notification-trial-expired");
            // For OEM builds the path itself takes the manufacturer suffix, for example
            // "tos-acme". The affiliate parameter is appended after the campaign value here, so
            // the link reads "utm_campaign=acme-free-trial&a_fid=ab12&...".
            SetField(appUrls, () => appUrls.TermsOfService, isOem ? $"tos-{oemManufacturer}?utm_campaign={oemManufacturer}-free-trial{oemAffiliate}&utm_content=terms_of_service&utm_medium=apps&utm_source=windows_app" : "tos?utm_campaign=free-trial&utm_content=terms_of_service&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.PrivacyPolicy, isOem ? $"privacy-policy?utm_campaign={oemManufacturer}-free-trial{oemAffiliate}&utm_content=privacy_policy&utm_medium=apps&utm_source=windows_app" : "privacy-policy?utm_campaign=free-trial&utm_content=privacy_policy&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialRejectedAlreadyHad, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial_rejected&utm_content=windows_error_freetrial_buynow&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialRejected, "order?signup[email]={0}&source=free-trial&utm_campaign=free_trial_rejected&utm_content=windows_error_freetrial_buynow&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialContactUs, "support/?utm_campaign=activation_code&utm_medium=apps&utm_source=windows_app&utm_content=free_trial_network_error");
            SetField(appUrls, () => appUrls.FreeTrialUpgradeOneDayAfterStarted, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=notification_set-up-other-device&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free-trial&utm_content=notification_set-up-other-device&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialUpgradeTwoDaysAfterExpired, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=notification_trial-expired-2-days-ago&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free-trial&utm_content=notification_trial-expired-2-days-ago&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialUpgradeSevenDaysAfterExpired, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=notification_trial-expired-7-days-ago&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free-trial&utm_content=notification_trial-expired-7-days-ago&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.FreeTrialUpgradeFourteenDaysAfterExpired, isOem ? $"order?signup[email]={{0}}&source=free-trial{oemAffiliate}&utm_campaign={oemManufacturer}-free-trial&utm_content=notification_trial-expired-14-days-ago&utm_medium=apps&utm_source=windows_app" : "order?signup[email]={0}&source=free-trial&utm_campaign=free-trial&utm_content=notification_trial-expired-14-days-ago&utm_medium=apps&utm_source=windows_app");
            SetField(appUrls, () => appUrls.LearnMoreThreatManager, "features/threat-manager?utm_campaign=threatmanager_app_blocktracker&utm_medium=apps&utm_source=windows_app&utm_content=learnmore_settings");
            SetField(appUrls, () => appUrls.LearnMoreAdvancedProtection, "features/advanced-protection?utm_campaign=adv_protection&utm_medium=apps&utm_source=windows_app&utm_content=learnmore_settings");
            SetField(appUrls, () => appUrls.LearnMoreLightwayPostQuantum, "blog/lightway-post-quantum");
            SetField(appUrls, () => appUrls.DownloadApp, "latest");
            SetField(appUrls, () => appUrls.SignInWithKeyNeedHelp, "support/troubleshooting/cant-activate/?utm_campaign=sign_in_activation_code&utm_medium=apps&utm_source=windows_app&utm_content=need_help_sign_in_activation_code");
            SetField(appUrls, () => appUrls.SignInWithLinkNeedHelp, "support/troubleshooting/cant-activate/?utm_campaign=sign_in_activation_code&utm_medium=apps&utm_source=windows_app&utm_content=need_help_sign_in_email_link");
            SetField(appUrls, () => appUrls.SignInWithLinkContactSupportNetwork, "support/troubleshooting/cant-activate/?utm_campaign=sign_in_activation_code&utm_medium=apps&utm_source=windows_app&utm_content=need_help_sign_in_email_sign_in");
            SetField(appUrls, () => appUrls.AndroidIapTerms, "support/troubleshooting/play-store-subscriptions/#terms");
            SetField(appUrls, () => appUrls.AndroidIapManageSubscription, "support/troubleshooting/play-store-subscriptions/#change-duration");
            SetField(appUrls, () => appUrls.AndroidIapResubscribe, "support/troubleshooting/play-store-subscriptions/#resubscribe");
            SetField(appUrls, () => appUrls.PasswordManagerChromeStore, "https://chrome.google.com/webstore/detail/brabeza-keys-free-pass/blgcbajigpdfohpgcmbbfnphcgifjopc", true);
            SetField(appUrls, () => appUrls.NewSubscription, "subscriptions/new");
            SetField(appUrls, () => appUrls.Dashboard, "subscriptions");
            SetField(appUrls, () => appUrls.ReleaseNotes, "support/vpn-setup/release-notes/windows-app/");
            SetField(appUrls, () => appUrls.DedicatedIp, "dedicated-ip/");
            SetField(appUrls, () => appUrls.DedicatedIpSupport, "support/#open-chat");
            SetField(appUrls, () => appUrls.AlririoFreeTrialPayWall, "https://vendor.example/oem-offer", true);

        }

        /// <summary>
        /// Assigns one AppUrls property unless it is already set. relUrl is relative to the chosen
        /// root unless isFullAddress is true. localize decides between the localized and plain
        /// roots, and every call in BuildUp leaves it at true.
        /// </summary>
        private void SetField(AppUrls appUrls, Expression<Func<Uri>> what, string relUrl, bool isFullAddress = false, bool localize = true)
        {
            // Compiling and invoking the lambda reads the property's current value, which decides
            // whether anything is written.
            var uri = what.Compile().Invoke();
            // The same expression gives the PropertyInfo used both to write the value and to name
            // it in the log.
            var prop = (PropertyInfo)what.GetMemberInfo();
            // A null property means nothing has supplied a value yet. A non-null value is treated
            // as an override and is kept.
            if (uri == null)
            {
                var rootUri = !localize || (!_context.Language.UseLocalizedSupportUrls && relUrl.StartsWith("support/"))
                    ? _rootUri
                    : _localizedRootUri;
                // Query strings and fragments such as "#open-chat" in relUrl stay on the resolved
                // Uri. With isFullAddress true, relUrl must already be absolute or the Uri
                // constructor throws.
                var realUri = isFullAddress ? new Uri(relUrl) : new Uri(rootUri, new Uri(relUrl, UriKind.Relative));
                prop.SetValue(appUrls, realUri);
                // Only URLs built here are collected, so overridden properties are absent from
                // AllUrls.
                appUrls.AllUrls.Add(realUri);
            }
            else
            {
                // The callback form of Common.Logging builds the message only when debug logging
                // is enabled.
                Log.Debug(h => h("SetField: overridden: {0}={1}", prop.Name, uri));
            }
        }

    }
}
