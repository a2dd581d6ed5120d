/*
 * Dialog view model with two commands. One opens the app download address through the user browser
 * service and then closes the dialog. The other only closes the dialog. Both deactivate with
 * ErrorAction.None, so the result alone does not show which one was chosen.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class OsNotSupportedViewModel : DialogScreen<ErrorAction>, IOsNotSupportedViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly IAppUrls _urls;

        public OsNotSupportedViewModel(IUserWebBrowser browser, IAppUrls urls)
            : base(ErrorAction.None)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _urls = urls ?? throw new ArgumentNullException(nameof(urls));
        }

        public DelegateCommand DownloadOtherVersion
        {
            get
            {
                // Each read of this property builds a new DelegateCommand. The command opens the
                // URL first and then deactivates the dialog.
                return new DelegateCommand(() =>
                {
                    _browser.OpenUrl(_urls.DownloadApp);
                    Deactivate(ErrorAction.None);
                });
            }
        }

        public DelegateCommand Close
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Deactivate(ErrorAction.None);
                });
            }
        }
    }
}
