/*
 * Notification screen that sends the user to the browser-extension install page or, when no
 * supported browser is found, to the options window. Both of its actions end in Close, which sets
 * the settings flag marking the notification as closed and then asks Caliburn to close the screen.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public interface IGetBrowserExtensionViewModel : Caliburn.Micro.IScreen
    {
    }

    public class GetBrowserExtensionViewModel : StateDrivenViewModelBase, IGetBrowserExtensionViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly IAppWindowManager _appWindowManager;
        private readonly ISettingsService _settingsService;

        public GetBrowserExtensionViewModel(
            IUserWebBrowser browser,
            IAppWindowManager appWindowManager,
            ISettingsService settingsService)
        {
            _browser = browser;
            _appWindowManager = appWindowManager;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Picks the browser by priority: Chrome if it is the default, then Firefox if it is the
        /// default, then an installed Chrome, then an installed Firefox. Example: with Firefox as
        /// the default and Chrome installed, Firefox opens.
        /// </summary>
        public void GetBrowserExtension()
        {
            if (_browser.IsChromeDefaultBrowser)
            {
                _browser.OpenUrl(u => u.InstallBrowserExtensionFromNotification, Browser.Chrome);
            }
            else if (_browser.IsFirefoxDefaultBrowser)
            {
                _browser.OpenUrl(u => u.InstallBrowserExtensionFromNotification, Browser.Firefox);
            }
            else if (_browser.IsChromeInstalled)
            {
                _browser.OpenUrl(u => u.InstallBrowserExtensionFromNotification, Browser.Chrome);
            }
            else if (_browser.IsFirefoxInstalled)
            {
                _browser.OpenUrl(u => u.InstallBrowserExtensionFromNotification, Browser.Firefox);
            }
            else
            {
                // No supported browser was found, so the options window is shown instead.
                _appWindowManager.ShowOptions(true);
            }

            // Close runs after every branch, so the notification is marked closed even when only
            // the options window was shown.
            Close();
        }

        public void Close()
        {
            // The flag is set before TryClose runs, whether or not the screen actually closes.
            _settingsService.IsBrowserExtensionNotificationClosed = true;
            this.TryClose();
        }
    }
}
