/*
 * Creates and publishes the AppUrls instance that the client reads. BuildDefaultUrls builds it
 * against DefaultRootUrl. BuildUrls lets a configured root and referral link replace those
 * defaults before BuildUp runs. Either way, Urls is set to a new object only after BuildUp has
 * filled it.
 */
using System;
using Common.Logging;

namespace BrabeZa.Client.Engine.Services
{
    public class AppUrlsProvider : IAppUrlsProvider
    {
        private static readonly ILog Log = LogManager.GetLogger<AppUrlsProvider>();
        public IAppUrls Urls { get; set; }

        public Uri DefaultRootUrl
        {
            get
            {
                return new Uri("https://www.vpnvendor.example");
            }
        }

        /// <summary>
        /// Starts with '&amp;' so it can follow an existing query; BuildUrls swaps that '&amp;' for
        /// '?' when the referral link has no query.
        /// </summary>
        public string DefaultReferral
        {
            get
            {
                return "&utm_source=windows_app&utm_medium=apps&utm_campaign=refer_friends&utm_content=bob_hamburger_referfriends";
            }
        }
        public string DefaultReferralUriFromAccountsTab
        {
            get
            {
                return "&utm_medium=apps&utm_source=windows_app&utm_campaign=refer_friends&utm_content=account_screen_refer_friends_button";
            }
        }

        public void BuildDefaultUrls()
        {
            var u = new AppUrls {Root = DefaultRootUrl};
            u.BuildUp();
            Urls = u;
        }

        public void BuildUrls(string root, string referral)
        {
            var urls = new AppUrls {Root = DefaultRootUrl};

            // An invalid root or referral throws here, and the exception is only logged; BuildUp
            // still runs. A bad root keeps DefaultRootUrl and, because it throws first, the
            // referral is then skipped.
            try
            {
                if (!String.IsNullOrEmpty(root))
                {
                    urls.Root = new Uri(root);
                }

                if (!String.IsNullOrEmpty(referral))
                {
                    var hasQuery = referral.Contains("?");
                    // A referral without '?' gets '?utm_source=windows_app&...' appended, and one
                    // with '?' gets '&utm_source=windows_app&...'.
                    urls.Referral = new Uri(referral + (hasQuery ? DefaultReferral : ("?" + DefaultReferral.Substring(1))));
                    urls.ReferralUriFromAccountsTab = new Uri(referral + (hasQuery ?  DefaultReferralUriFromAccountsTab : ("?" + DefaultReferralUriFromAccountsTab.Substring(1))));
                }

            }
            catch (Exception ex)
            {
                Log.DebugFormat("An exception occured when preparing the root uri : {0} and referral uri : {1} , error message : {2}", root, referral, ex.ToString());
            }
         
            urls.BuildUp();
            Urls = urls;
        }
    }
}
