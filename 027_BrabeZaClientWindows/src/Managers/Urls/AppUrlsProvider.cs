/*
 * Keeps Urls current. A default set is built once, when the app first reports NotConnected, and a
 * set rooted at the subscription's website is rebuilt each time a subscription with a status other
 * than NONE arrives. Both paths start from the same default context of root, OEM settings and
 * language, fill a new AppUrls, pass it to the builder and then swap the whole object into Urls. A
 * flag set on the first subscription stops a later default build from replacing subscription-based
 * addresses.
 */
using System;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Managers.Urls {
    /// <summary>
    /// Inputs the builder receives alongside the AppUrls it fills.
    /// </summary>
    public class AppUrlsContext {
        public Uri Root { get; set; }

        public OemSettings Oem { get; set; }

        public Language Language { get; set; }

        public bool IsDefaultLanguage { get; set; }
    }

    public class AppUrlsProvider : IAppUrlsProvider {
        private static readonly ILog Log = LogManager.GetLogger<AppUrlsProvider>();

        private readonly IAppUrlBuilder _appUrlBuilder;

        private readonly ISettingsService _settingsService;

        private readonly ILanguageService _langService;

        /// <summary>
        /// Both fragments start with '&amp;' so they can be appended to a referral that already has
        /// a query; when the referral has no query, the '&amp;' is dropped and '?' is added
        /// instead.
        /// </summary>
        private const string _defaultReferral = "&utm_source=windows_app&utm_medium=apps&utm_campaign=refer_friends&utm_content=bob_hamburger_referfriends";

        private const string _defaultReferralUriFromAccountsTab = "&utm_medium=apps&utm_source=windows_app&utm_campaign=refer_friends&utm_content=account_screen_refer_friends_button";

        private bool _hasReceivedSubscription;

        /// <summary>
        /// A new Uri is created on each read.
        /// </summary>
        private Uri _defaultRootUrl {
            get { return new Uri("https://www.vpnsite.example"); }
        }

        public AppUrlsProvider(IAppUrlBuilder appUrlBuilder, ISubscriptionService subscriptionService, ISettingsService settingsService,
            IApplicationCoreService applicationCoreService, ILanguageService langService) {
            _settingsService = settingsService;
            _langService = langService;
            _appUrlBuilder = appUrlBuilder;

            // FirstAsync makes the default build run once, on the first NotConnected status only.
            applicationCoreService.ObserveProperty(x => x.CurrentStatus)
                                  .FirstAsync(x => x == ApplicationStatus.NotConnected)
                                  .Subscribe(x => BuildDefaultUrls());

            subscriptionService.ObserveProperty(x => x.Subscription)
                               .Where(x => x != null && x.Status != SubscriptionStatusType.NONE)
                               .Subscribe(x => {
                                              // The flag is set before building, so a default
                                              // build that runs after this point leaves Urls
                                              // alone.
                                              _hasReceivedSubscription = true;
                                              var urlData = subscriptionService.GetUrlData();

                                              BuildUrls(urlData.Website, urlData.Referral);
                                          });
        }

        public IAppUrls Urls { get; set; }

        private void BuildDefaultUrls() {
            try {
                var urls = new AppUrls();
                _appUrlBuilder.BuildUp(urls, GetDefaultAppUrlsContext());

                if (!_hasReceivedSubscription) {
                    Urls = urls;
                } else {
                    Log.Info("Not setting default URL since we have received subscription information");
                }
            } catch (Exception e) {
                Log.Error("Error on build default URLs", e);
                // Errors are logged and rethrown, unlike in BuildUrls, which logs and continues.
                throw;
            }
        }

        private void BuildUrls(string root, string referral) {
            var urls = new AppUrls();
            var context = GetDefaultAppUrlsContext();

            // Parsing failures for root or referral are logged only at debug level, and BuildUp
            // still runs with whatever was set; for example, an unparsable root leaves the default
            // root in the context.
            try {
                if (!string.IsNullOrEmpty(root)) {
                    context.Root = new Uri(root);
                }

                if (!string.IsNullOrEmpty(referral)) {
                    if (_langService.CurrentLanguage != _langService.DefaultLanguage) {
                        // Each occurrence of the referral's host text is followed by '/' and the
                        // current language's UrlLocale, which makes the locale the first path
                        // segment.
                        referral = referral.Replace(new Uri(referral).Host, new Uri(referral).Host + "/" + _langService.CurrentLanguage.UrlLocale);
                    }

                    var hasQuery = referral.Contains("?");

                    // Example: a referral with no '?' gets '?' plus the fragment without its
                    // leading '&'; one that already has '?' gets the fragment unchanged.
                    urls.Referral = new Uri(referral + (hasQuery ? _defaultReferral : "?" + _defaultReferral.Substring(1)));
                    urls.ReferralUriFromAccountsTab = new Uri(referral + (hasQuery ? _defaultReferralUriFromAccountsTab :
                                                                  "?" + _defaultReferralUriFromAccountsTab.Substring(1)));
                }
            } catch (Exception e) {
                Log.Debug(string.Format("An exception occured when preparing the root uri : {0} and referral uri : {1}", root, referral), e);
            }

            _appUrlBuilder.BuildUp(urls, context);
            // Urls is replaced even when parsing failed, so every subscription update installs a
            // fresh object.
            Urls = urls;
        }

        private AppUrlsContext GetDefaultAppUrlsContext() {
            return new AppUrlsContext {
                Root = _defaultRootUrl,
                Oem = _settingsService.Oem,
                Language = _langService.CurrentLanguage,
                IsDefaultLanguage = _langService.CurrentLanguage == _langService.DefaultLanguage
            };
        }
    }
}
