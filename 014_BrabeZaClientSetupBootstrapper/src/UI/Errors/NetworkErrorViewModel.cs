/*
 * Dialog model for a network error. The user can retry or close, which ends the dialog with
 * ErrorAction.Retry or None, or can open a support page in a browser, which leaves the dialog
 * open. The browser service and the URL source are injected and must not be null.
 */
using System;
using BrabeZa.Client.Setup.Bootstrapper.Model;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class NetworkErrorViewModel : DialogScreen<ErrorAction>, INetworkErrorViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly IAppUrls _urls;

        public NetworkErrorViewModel(IUserWebBrowser browser, IAppUrls urls) : base(ErrorAction.None)
        {
            // A missing dependency fails here at construction rather than on the first click.
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _urls = urls ?? throw new ArgumentNullException(nameof(urls));
        }

        /// <summary>
        /// The URL is read from _urls each time the command runs, not when the model is built.
        /// </summary>
        public DelegateCommand OpenSupportUrl => new DelegateCommand(() => _browser.OpenUrl(_urls.NetworkErrorSupport));
        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));
        public DelegateCommand Retry => new DelegateCommand(() => Deactivate(ErrorAction.Retry));
    }
}
