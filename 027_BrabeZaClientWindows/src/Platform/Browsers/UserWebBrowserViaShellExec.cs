/*
 * Launches URLs in a chosen browser or the system default one, and reads the registry and profile
 * folders to learn which browsers and browser extensions are installed. All OpenUrl overloads
 * funnel into the (Uri, Browser) form, and the selector overloads first pick a Uri from the
 * injected URL provider. A launch that fails with Win32Exception falls back to Edge's protocol
 * handler on Windows 10 or to Internet Explorer elsewhere. The installed and default checks read
 * the registry on every call and keep no state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Logging;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Utils.Services.Platform;
using Microsoft.Win32;

namespace BrabeZa.Client.Windows.Platform.Browsers
{
    /// <summary>
    /// Opens a URL in the user's web browser
    /// </summary>
    public class UserWebBrowserViaShellExec : IUserWebBrowser
	{
		private static readonly ILog Log = LogManager.GetLogger<UserWebBrowserViaShellExec>();

		/// <summary>
		/// Holds the URL set that the selector overloads choose from.
		/// </summary>
		private readonly IAppUrlsProvider _urls;
		private readonly IPlatformServices _platformServices;

		public UserWebBrowserViaShellExec(IAppUrlsProvider urls, IPlatformServices platformServices)
		{
			// Both dependencies are required, so construction fails with ArgumentNullException
			// rather than later in OpenUrl or in the fallback.
			_urls = urls ?? throw new ArgumentNullException("urls");
			_platformServices = platformServices ?? throw new ArgumentNullException("platformServices");
		}

		public void OpenUrl(Uri url, Browser browser)
		{
			// A null URL is logged and ignored, so a selector that returns null gets a warning and
			// no exception.
			if (url == null)
			{
				Log.Warn("[OpenUrl]: url is null, ignoring...");
				return;
			}

			try
			{
				switch (browser)
				{
					case Browser.Chrome:
						{
							// If the executable cannot be started, Process.Start throws
							// Win32Exception, which sends control to the fallback below.
							Process.Start("chrome.exe", url.ToString());
							break;
						}
					case Browser.Firefox:
						{
							Process.Start("firefox.exe", url.ToString());
							break;
						}
					case Browser.Edge:
						{
							// Edge is reached through its protocol scheme, which needs shell
							// execution to resolve.
							Process.Start(new ProcessStartInfo($"microsoft-edge:{url}") { UseShellExecute = true });
							break;
						}
					case Browser.InternetExplorer:
						{
							Process.Start("iexplore.exe", url.ToString());
							break;
						}
					case Browser.Unknown:
						{
							// Unknown hands the URL itself to the shell, which opens the handler
							// registered for its scheme.
							Process.Start(new ProcessStartInfo(url.ToString()) { UseShellExecute = true });
							break;
						}
					default:
						// An undefined enum value throws here, and because it is not a
						// Win32Exception it reaches the caller.
						throw new ArgumentOutOfRangeException("browser", browser, null);

				}

			}
			catch (Win32Exception)
			{
				// This fallback start sits outside the try, so if it fails too, that exception
				// reaches the caller.
				if (_platformServices.IsWindows10())
				{
					Process.Start(new ProcessStartInfo($"microsoft-edge:{url}") { UseShellExecute = true });
				}
				else
				{
					Process.Start("iexplore.exe", url.ToString());
				}
			}
		}

		/// <summary>
		/// Without a browser choice the shell picks the handler.
		/// </summary>
		public void OpenUrl(Uri url)
		{
			OpenUrl(url, Browser.Unknown);
		}

		public void OpenUrl(Func<IAppUrls, Uri> selector)
		{
			OpenUrl(selector, Browser.Unknown);
		}

		public void OpenUrl(Func<IAppUrls, Uri> selector, Browser browser)
		{
			// The selector gets the provider's current URL set, and a null result ends in the
			// null-URL warning above.
			OpenUrl(selector.Invoke(_urls.Urls), browser);
		}

		public bool IsChromeInstalled
		{
			get
			{
				// The App Paths default value holds Chrome's executable path, which counts only if
				// that file exists. When the machine-wide key exists it alone decides, and the
				// per-user key is not read.
				var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe");
				if (key != null)
				{
					var location = key.GetValue("")?.ToString();
					return location != null && File.Exists(location);
				}

				var key2 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe");
				if (key2 != null)
				{
					var location = key2.GetValue("")?.ToString();
					return location != null && File.Exists(location);
				}
				return false;
			}
		}

		public bool IsFirefoxInstalled
		{
			get
			{
				// The 32-bit registry view on 64-bit Windows is tried first, then the native key.
				var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet\") ??
						   Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet\");

				if (key == null)
				{
					return false;
				}

				// The first client subkey whose name contains "Firefox" is used, and the match is
				// case-sensitive.
				var firefoxInstall = key.GetSubKeyNames().FirstOrDefault(u => u.Contains("Firefox"));

				if (firefoxInstall == null)
				{
					return false;
				}

				var subKey = key.OpenSubKey(firefoxInstall);

				if (subKey == null)
				{
					return false;
				}

				// The default value of DefaultIcon holds the executable path, often in quotes and
				// followed by an icon index.
				var keyInfoSubKey = subKey.OpenSubKey("DefaultIcon");

				if (keyInfoSubKey == null)
				{
					return false;
				}

				object installValue = keyInfoSubKey.GetValue("");

				if (installValue == null)
				{
					return false;
				}

				if (string.IsNullOrEmpty(installValue.ToString()))
				{
					return false;
				}

				string firefoxLocation = null;

				try
				{
					// Quotes and the icon index are peeled off first; malformed paths count as not installed.
					firefoxLocation = Path.GetFullPath(PeelAddressFromDefaultIcon(installValue.ToString()));
				}
				catch
				{
					Log.Warn("IsFirefoxInstalled check failed because of wrong path...");
					return false;
				}

				return File.Exists(firefoxLocation);
			}
		}

		/// <summary>
		/// Cuts a bare executable path out of a DefaultIcon value. For
		/// "\"C:\Apps\fx\firefox.exe\",0" the ":\" match is at index 2, so Substring(1) drops the
		/// leading quote; the first "exe" is the extension, and cutting after it removes "\",0",
		/// which leaves C:\Apps\fx\firefox.exe. A ":\" at index 0 makes Substring(-1) throw, and
		/// the caller's catch turns that into false. If no "exe" is found, the value comes back as
		/// trimmed so far.
		/// </summary>
		private string PeelAddressFromDefaultIcon(string value)
		{
			Match match = Regex.Match(value, @":\\");
			if (match.Success)
			{
				var index = match.Index;
				value = value.Substring(index - 1);
			}

			Match match2 = Regex.Match(value, @"exe");
			if (!match2.Success)
			{
				return value;
			}

			var index2 = match2.Index;
			value = value.Substring(0, index2 + 3);

			return value;
		}

		public Browser GetDefaultBrowser()
		{
			try
			{
				// Reads the per-user ProgId for http. A missing key or value throws inside the try
				// and gives Unknown. Only the Firefox and Chrome ProgIds are mapped, so Edge and
				// Internet Explorer also report Unknown.
				var userChoice = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice");
				var defaultBrowser = userChoice.GetValue("Progid").ToString();

				switch (defaultBrowser)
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
		/// Each property needs the browser to be installed and to own the http association, and
		/// every read queries the registry again.
		/// </summary>
		public bool IsChromeDefaultBrowser => IsChromeInstalled && GetDefaultBrowser() == Browser.Chrome;

		public bool IsFirefoxDefaultBrowser => IsFirefoxInstalled && GetDefaultBrowser() == Browser.Firefox;

		public bool IsChromeExtensionInstalledOnAnyProfile()
		{
			try
			{
				// Chrome keeps one folder per profile under User Data. Only folders starting with
				// Default or Profile (such as "Profile 1") are checked, and the extension counts
				// if its ID folder exists under Extensions.
				var userData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Google\\Chrome\\User Data\\";
				if (!Directory.Exists(userData))
				{
					return false;
				}

				var profiles = Directory.GetDirectories(userData)
					.Where(x => x.StartsWith(userData + "Default") || x.StartsWith(userData + "Profile"))
					.ToList();
				foreach (var profile in profiles)
				{
					if (Directory.Exists(profile + "\\Extensions\\fgddmllnllkalaagkghckoinaemmogpe"))
					{
						return true;
					}
				}

				return false;
			}
			catch (UnauthorizedAccessException e)
			{
				// When access is denied, the registry is read instead, which covers only the
				// Default profile: the extension counts if a value named by its ID exists. Other
				// exceptions are not caught.
				Log.Info("Unable to get Access to \\Google\\Chrome\\User Data\", reading from registry instead" + e);

				var combineMAC = Registry.CurrentUser.OpenSubKey("Software\\Google\\Chrome\\PreferenceMACs\\Default\\extensions.settings");
				var combineMAC2 = combineMAC?.GetValue("fgddmllnllkalaagkghckoinaemmogpe");
				if (combineMAC2 != null)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsFirefoxExtensionInstalledOnAnyProfile()
		{
			// Each Firefox profile folder under roaming AppData is checked for the fixed add-on
			// file inside its extensions folder, and the first hit returns true.
			var userDataFirefox = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			userDataFirefox = userDataFirefox + "\\Mozilla\\Firefox\\Profiles";

			if (!Directory.Exists(userDataFirefox))
			{
				return false;
			}

			var profilesFolders = new DirectoryInfo(userDataFirefox)
						   .EnumerateDirectories()
						   .GetEnumerator();

			string firefoxProfilePath = "";
			while (profilesFolders.MoveNext())
			{
				firefoxProfilePath = userDataFirefox + "\\" + profilesFolders.Current.Name + "\\extensions";

				if (Directory.Exists(firefoxProfilePath))
				{
					if (File.Exists(firefoxProfilePath + "\\firefox-addon@brabeza.com.xpi"))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
