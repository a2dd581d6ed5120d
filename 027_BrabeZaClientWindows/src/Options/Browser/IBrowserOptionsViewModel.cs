/*
 * Browser options screen that reports which supported browsers are installed or set as default. It
 * has actions to get each browser, its extension or a general browser extension, and to learn
 * more.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options.Browser
{
    public interface IBrowserOptionsViewModel : IScreen, IPreferenceEditingViewModel
    {
        bool IsChromeOrFirefoxDefaultBrowser { get; }

        void LearnMoreAboutChromeExtension();

        void GetBrowserExtension();

        bool IsChromeInstalled { get; }

        void GetChromeExtension();

        void GetChrome();

        bool IsFirefoxInstalled { get; }

        void GetFirefoxExtension();

        void GetFirefox();
    }
}
