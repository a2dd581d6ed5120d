/*
 * Drives the notice shown after an update: the user can open the release notes in a browser or
 * dismiss the notice.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class UpdateSuccessfulViewModel : Screen, IUpdateSuccessfulViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        public UpdateSuccessfulViewModel(IUserWebBrowser browser, ISettingsService settingsService)
        {
            _browser = browser;
            _settingsService = settingsService;
        }

        public void SeeWhatsNew()
        {
            _browser.OpenUrl(u => u.ReleaseNotes);
            Close();
        }

        public void Close()
        {
            // Both actions end here, so ShowSuccessfulUpdate is set to false whether the user
            // opened the notes or just closed the notice.
            _settingsService.ShowSuccessfulUpdate = false;
            this.TryClose();
        }
    }
}
