/*
 * Contract for opening pages in a browser and for asking which browsers and extensions are
 * present. Each OpenUrl form takes either a ready Uri or a selector that picks one from an
 * IAppUrls, and can optionally name a target Browser. The install, default-browser and extension
 * checks cover only Chrome and Firefox.
 */
using System;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Platform.Browsers
{
    public interface IUserWebBrowser
    {
        Browser GetDefaultBrowser();
        void OpenUrl(Uri url);
        void OpenUrl(Uri url, Browser browser);
        void OpenUrl(Func<IAppUrls, Uri> selector);
        void OpenUrl(Func<IAppUrls, Uri> selector, Browser browser);

        bool IsChromeInstalled { get; }
        bool IsFirefoxInstalled { get; }
        bool IsChromeDefaultBrowser { get; }
        bool IsFirefoxDefaultBrowser { get; }

        bool IsChromeExtensionInstalledOnAnyProfile();
        bool IsFirefoxExtensionInstalledOnAnyProfile();
    }
}
