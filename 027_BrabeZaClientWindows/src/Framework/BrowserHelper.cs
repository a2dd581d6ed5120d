/*
 * Opens application links in the user's browser through IUserWebBrowser and turns a Win32Exception
 * from the launch into a localized dialog saying no default browser is available. The selector
 * overload can target Chrome, Firefox or the default browser, while the string overload always
 * uses the default browser.
 */
using System;
using System.ComponentModel;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.Framework
{
    public class BrowserHelper
    {
        /// <summary>
        /// The selector receives the IAppUrls instance and returns one of its URIs, e.g. u =&gt;
        /// u.CheckConnection. A targetBrowser value outside the three cases opens nothing and shows
        /// no dialog.
        /// </summary>
        public static void OpenUrl(IUserWebBrowser browser, Func<IAppUrls, Uri> selector, Engine.Services.Browser targetBrowser = Engine.Services.Browser.Default)
        {
            try
            {
                switch (targetBrowser)
                {
                    case Engine.Services.Browser.Chrome:
                        browser.OpenUrlInChrome(selector);
                        break;
                    case Engine.Services.Browser.Firefox:
                        browser.OpenUrlInFirefox(selector);
                        break;
                    case Engine.Services.Browser.Default:
                        browser.OpenUrl(selector);
                        break;
                }
            }
            catch (Win32Exception)
            {
                ShowNoDefaultBrowserMessage();
            }
        }

        public static void OpenUrl(IUserWebBrowser browser, string url)
        {
            try
            {
                // new Uri throws UriFormatException for a malformed string, and only
                // Win32Exception is caught here, so that exception reaches the caller.
                browser.OpenUrl(new Uri(url));
            }
            catch (Win32Exception)
            {
                ShowNoDefaultBrowserMessage();
            }
        }

        public static void ShowNoDefaultBrowserMessage()
        {
            // The dialog service is resolved from the Caliburn IoC container at call time, so this
            // static helper needs no injected service.
            IoC.Get<IDialogService>().ShowGenericDialog(new GenericDialogParams
            {
                WindowTitleText = "BrabeZa",
                CaptionText = LanguageHelper.ReadKey("main.nodefaultbrowser.caption"),
                MessageText = LanguageHelper.ReadKey("main.nodefaultbrowser.message"),
                IsOkDefault = true,
                IsCancelVisible = false,
                WindowHeight = 105,
            });
        }
    }
}
