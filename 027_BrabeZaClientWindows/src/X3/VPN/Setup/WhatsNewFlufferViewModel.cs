/*
 * Backs a dismissible what's-new screen: Close ends it through Caliburn.Micro's TryClose with no
 * dialog result, and OpenLearnMoreLink hands the browser a selector that picks the
 * FlufferLearnMore URL.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    public class WhatsNewFlufferViewModel : Screen, IWhatsNewFlufferViewModel
    {
        private readonly IUserWebBrowser _browser;

        public WhatsNewFlufferViewModel(IUserWebBrowser browser)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        public void Close()
        {
            this.TryClose(null);
        }
        public void OpenLearnMoreLink()
        {
            _browser.OpenUrl(output => output.FlufferLearnMore);
        }

    }

    public interface IWhatsNewFlufferViewModel : IScreen
    {
        void Close();
        void OpenLearnMoreLink();
    }
}
