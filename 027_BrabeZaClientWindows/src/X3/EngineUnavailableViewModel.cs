/*
 * Engine-unavailable screen whose two actions open browser pages, each chosen from the URL set by
 * a selector lambda. Its transitions come from the StateWithDefaultTransitionViewModel base.
 */
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3
{
    public class EngineUnavailableViewModel : StateWithDefaultTransitionViewModel, IEngineUnavailableViewModel
    {
        private readonly IUserWebBrowser _browser;

        public EngineUnavailableViewModel(IUserWebBrowser browser)
        {
            _browser = browser;
        }

        public void Troubleshoot()
        {
            _browser.OpenUrl(u => u.Troubleshoot);
        }

        public void ContactUs()
        {
            _browser.OpenUrl(u => u.ErrorSupport);
        }
    }
}
