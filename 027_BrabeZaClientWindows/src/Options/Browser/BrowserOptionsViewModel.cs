/*
 * View model for the browser options page. It reports whether the two supported browsers are
 * installed or set as default, and it opens links for getting a browser or its extension. The
 * links that get a browser also close this screen afterward. The extension links keep it open.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.Options.Browser
{
    [Export(typeof(IBrowserOptionsViewModel))]
    public class BrowserOptionsViewModel : Screen, IBrowserOptionsViewModel
    {
        private readonly IUserWebBrowser _browser;
        private Preferences _preferences;

        [ImportingConstructor]
        public BrowserOptionsViewModel(IUserWebBrowser browser)
        {
            _browser = browser;
        }

        public Preferences Preferences
        {
            get => _preferences;
            set
            {
                if (_preferences != value)
                {
                    _preferences = value;
                    // An empty property name refreshes every binding on this page for the newly
                    // assigned preferences.
                    NotifyOfPropertyChange(string.Empty);
                }
            }
        }

        public bool IsChromeInstalled => _browser.IsChromeInstalled;

        public bool IsFirefoxInstalled => _browser.IsFirefoxInstalled;

        /// <summary>
        /// True if either supported browser is the system default.
        /// </summary>
        public bool IsChromeOrFirefoxDefaultBrowser => _browser.IsChromeDefaultBrowser || _browser.IsFirefoxDefaultBrowser;

        public void GetChrome()
        {
            _browser.OpenUrl(u => u.GetChromeLink);
            // Closes this screen once the download link is opened.
            this.TryClose();
        }

        public void GetFirefox()
        {
            _browser.OpenUrl(u => u.GetFirefoxLink);
            this.TryClose();
        }

        public void GetBrowserExtension()
        {
            _browser.OpenUrl(u => u.GetBrowserExtension);
        }

        public void GetChromeExtension()
        {
            // Same extension link as GetBrowserExtension, but opened in the named browser instead
            // of the default one.
            _browser.OpenUrl(u => u.GetBrowserExtension, BrabeZa.Client.Windows.Platform.Browsers.Browser.Chrome);
        }

        public void GetFirefoxExtension()
        {
            _browser.OpenUrl(u => u.GetBrowserExtension, BrabeZa.Client.Windows.Platform.Browsers.Browser.Firefox);
        }

        public void LearnMoreAboutChromeExtension()
        {
            // Opens the page in the named browser only when it is installed. Otherwise the default
            // browser is used.
            if (IsChromeInstalled)
            {
                _browser.OpenUrl(u => u.LearnMoreAboutChromeExtension, BrabeZa.Client.Windows.Platform.Browsers.Browser.Chrome);
            }
            else
            {
                _browser.OpenUrl(u => u.LearnMoreAboutChromeExtension);
            }
        }
    }
}
