/*
 * Opens URLs through the Windows shell, and checks the registry and profile folders to tell
 * whether Chrome or Firefox is installed, set as the default browser, and carrying a particular
 * extension. A URL comes in directly, or from a selector applied to the injected provider's Urls.
 * A null direct URL is logged and dropped. The installation checks resolve an executable path from
 * the registry and then confirm that the file exists. The only state kept is the URL provider, so
 * every check reads the registry or disk again on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Logging;
using Microsoft.Win32;

namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Result of GetDefaultBrowser; Unknown covers any ProgId other than the two matched, and any
    /// failure while reading it.
    /// </summary>
    public enum Browser
    {
        Firefox,
        Chrome,
        Unknown
    }

    public class UserWebBrowserViaShellExec : IUserWebBrowser
    {
        /// <summary>
        /// Read through its Urls property on every selector call, so each open sees the provider's
        /// current URL set.
        /// </summary>
        readonly IAppUrlsProvider _urls;
        static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public UserWebBrowserViaShellExec(IAppUrlsProvider urls)
        {
            _urls = urls;
        }

        public void OpenUrl(Uri url)
        {
            if (url == null)
            {
                Log.Warn("[OpenUrl]: url is null, ignoring...");
                return;
            }
            // Passing only the URL string lets the shell choose whichever program is registered
            // for the scheme.
            System.Diagnostics.Process.Start(url.ToString());
        }

        public void OpenUrl(Func<IAppUrls, Uri> selector)
        {
            // A selector that returns null ends up in the warning branch of the overload above.
            OpenUrl(selector.Invoke(_urls.Urls));
        }

        public void OpenUrlInChrome(Func<IAppUrls, Uri> selector)
        {
            // The executable is named explicitly with the URL as its argument, so the system's
            // default handler is bypassed.
            System.Diagnostics.Process.Start("chrome.exe", selector(_urls.Urls).ToString());
        }

        public void OpenUrlInFirefox(Func<IAppUrls, Uri> selector)
        {
            System.Diagnostics.Process.Start("firefox.exe", selector(_urls.Urls).ToString());
        }

        public bool IsChromeInstalled
        {
            get
            {
                // The machine-wide App Paths entry is read first and decides alone when present:
                // its default value must name an existing file.
                var regKeyForSystemPath =
                    Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe");
                if (regKeyForSystemPath != null)
                {
                    var value = regKeyForSystemPath.GetValue("")?.ToString();
                    return value != null && File.Exists(value);
                }

                // Reached only when the machine-wide key is absent altogether, not when it points
                // to a missing file.
                var regKeyForUserPath =
                    Registry.CurrentUser.OpenSubKey(
                        @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe");
                if (regKeyForUserPath != null)
                {
                    var value = regKeyForUserPath.GetValue("")?.ToString();
                    return value != null && File.Exists(value);
                }

                return false;
            }
        }

        public bool IsFirefoxInstalled
        {
            get
            {
                // The WOW6432Node view is tried first, and the native key is used only when that
                // one does not exist.
                var root = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet\") ??
                        Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet\");

                if (root == null)
                {
                    return false;
                }
                // The first listing whose name contains Firefox, compared case-sensitively, is
                // taken as the install.
                var firefoxListing = root.GetSubKeyNames().FirstOrDefault(x => x.Contains("Firefox"));

                if (firefoxListing == null)
                {
                    return false;
                }
                var firefoxKey = root.OpenSubKey(firefoxListing);

                if (firefoxKey == null)
                {
                    return false;
                }
                // The DefaultIcon default value carries the executable path, usually wrapped in
                // quotes and followed by an icon index.
                var defaultIcon = firefoxKey.OpenSubKey("DefaultIcon");

                if (defaultIcon == null)
                {
                    return false;
                }
                var obj = defaultIcon.GetValue("");

                if (obj == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(obj.ToString()))
                {
                    return false;
                }
                string path = null;
                try
                {
                    // Quotes and the icon index are peeled off first; a value GetFullPath still
                    // rejects is reported as "not installed" rather than propagated.
                    path = Path.GetFullPath(PeelAddressFromDefaultIcon(obj.ToString()));
                }
                catch
                {
                    Log.Warn("IsFirefoxInstalled check failed because of wrong path...");
                    return false;
                }

                return File.Exists(path);
            }
        }

        /// <summary>
        /// Strips a DefaultIcon value down to its executable path. For example, "C:\A\ff.exe",0
        /// becomes C:\A\ff.exe: the leading quote goes first, then everything after exe.
        /// </summary>
        string PeelAddressFromDefaultIcon(string value)
        {
            var m = Regex.Match(value, @":\\");
            if (m.Success)
            {
                var i = m.Index;
                // Starting one character before the colon keeps the drive letter and drops
                // anything ahead of it, such as a quote.
                value = value.Substring(i - 1);
            }
            var a = Regex.Match(value, @"exe");
            if (!a.Success)
            {
                // With no exe in the value, it is returned as trimmed so far, and File.Exists
                // makes the final decision.
                return value;
            }
            var index = a.Index;
            // The cut falls just after the first exe found anywhere in the value, and the 3 is
            // that match's length.
            value = value.Substring(0, index + 3);
            return value;
        }

        public Browser GetDefaultBrowser()
        {
            try
            {
                // Any missing key or value in this chain throws, and the catch below maps that to
                // Unknown.
                switch (Registry.CurrentUser
                    .OpenSubKey(
                        @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice")
                    .GetValue("Progid").ToString())
                {
                    case "FirefoxURL":
                        return Browser.Firefox;
                    case "ChromeHTML":
                        return Browser.Chrome;
                    default:
                        return Browser.Unknown;
                }
            }
            catch (Exception)
            {
                return Browser.Unknown;
            }
        }

        /// <summary>
        /// Both conditions must hold, so the default-browser ProgId is not trusted unless the
        /// install check also passes.
        /// </summary>
        public bool IsChromeDefaultBrowser => (IsChromeInstalled && GetDefaultBrowser() == Browser.Chrome);
        public bool IsFirefoxDefaultBrower => (IsFirefoxInstalled && GetDefaultBrowser() == Browser.Firefox);

        public bool IsChromeExtensionInstalledOnAnyProfile()
        {
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            var userData = localAppData + "\\Google\\Chrome\\User Data\\";

            if (!Directory.Exists(userData))
            {
                return false;
            }

            // Only folders named Default or starting with Profile are treated as Chrome profiles,
            // and other entries in User Data are skipped.
            List<string> chromeProfiles = Directory.GetDirectories(userData).Where((val) => val.StartsWith(userData + "Default") || val.StartsWith(userData + "Profile")).ToList();

            foreach (var profile in chromeProfiles)
            {
                // The extension counts as installed when its ID folder exists under Extensions;
                // the folder's contents are not inspected.
                if (Directory.Exists(profile + "\\Extensions\\fgddmllnllkalaagkghckoinaemmogpe"))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsFirefoxExtensionInstalledOnAnyProfile()
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var profilesPath = appData
                + "\\Mozilla\\Firefox\\Profiles";

            if (!Directory.Exists(profilesPath))
            {
                return false;
            }

            var profilesDir = new DirectoryInfo(profilesPath);

            var profiles = profilesDir.EnumerateDirectories();

            var extensionsPath = "";

            foreach (var profile in profiles)
            {
                // Every profile folder is tried, and the search stops at the first one whose
                // extensions folder holds the add-on's xpi file.
                extensionsPath = profilesPath + "\\" + profile.Name + "\\extensions";

                if (Directory.Exists(extensionsPath)
                    && File.Exists(extensionsPath + "\\firefox-addon@brabeza.com.xpi"))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Contract consumed elsewhere for opening URLs and probing browser state; the class above is
    /// its shell-and-registry implementation.
    /// </summary>
    public interface IUserWebBrowser
    {
        void OpenUrl(Uri url);
        void OpenUrl(Func<IAppUrls, Uri> selector);
        void OpenUrlInChrome(Func<IAppUrls, Uri> selector);
        bool IsChromeInstalled { get; }

        Browser GetDefaultBrowser();

        bool IsFirefoxInstalled { get; }

        bool IsChromeDefaultBrowser { get; }

        bool IsFirefoxDefaultBrower { get; }

        bool IsChromeExtensionInstalledOnAnyProfile();

        bool IsFirefoxExtensionInstalledOnAnyProfile();

        void OpenUrlInFirefox(Func<IAppUrls, Uri> selector);
    }
}
