/*
 * Builds and refreshes the user's shortcut list. It picks the default browser and mail client from
 * platform lookups with fixed fallbacks, creates app and website shortcuts, and starts favicon
 * downloads. It tracks website shortcuts added since the last reset so CancelChanges can stop
 * their downloads; CommitChanges just forgets them. It subscribes to FavIconDownloadCompletedEvent
 * in its constructor and republishes each one as CreatingWebShortcutCompletedEvent on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Windows.Options.Shortcut.Events;
using BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public class ShortcutCreator : IShortcutCreator, IHandle<FavIconDownloadCompletedEvent>
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IShortcutConsts _shortcutConsts;
        private readonly IPlatformServices _platformServices;
        private readonly IFavIconDownloader _favIconDownloader;
        private readonly IResourceService _resourceService;
        private readonly IDiskIOService _diskIOService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Custom website shortcuts created by GetWebShortcut since the last Reset; predefined
        /// Google and Wikipedia shortcuts never enter this list because they start no download.
        /// </summary>
        private List<WebsiteShortcut> _addedWebsiteShortcuts = new List<WebsiteShortcut>();
        public int AddedWebsiteShortcutsCount => _addedWebsiteShortcuts.Count;

        public ShortcutCreator(IShortcutConsts shortcutConsts, IFavIconDownloader favIconDownloader,
            IResourceService resourceService, IAppWindowManager appWindowManager,
            IEventAggregator eventAggregator, IPlatformServices platformServices, IDiskIOService diskIOService, ISettingsService settingsService)
        {
            _shortcutConsts = shortcutConsts;
            _appWindowManager = appWindowManager;
            _eventAggregator = eventAggregator;
            _platformServices = platformServices;
            _favIconDownloader = favIconDownloader;
            _resourceService = resourceService;
            _diskIOService = diskIOService;
            _settingsService = settingsService;
            // Subscribing here is what routes FavIconDownloadCompletedEvent to HandleAsync.
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Given null, it builds a fresh list in the order default browser, default mail client,
        /// Wikipedia, then Google. Otherwise it refreshes the existing default browser and mail
        /// entries in place, or removes the mail entry when no mail client is found. An empty array
        /// comes back empty.
        /// </summary>
        public ShortcutInfo[] GetInitialShortcuts(ShortcutInfo[] currentShortcuts)
        {
            ShortcutInfo defaultBrowserShortcut = null, defaultMailShortcut = null, googleShortcut = null, wikipediaShortcut = null;
            
            if (currentShortcuts == null)
            {
                googleShortcut = new GoogleWebsiteShortcut(_shortcutConsts, _favIconDownloader, _resourceService, _eventAggregator);
                wikipediaShortcut = new WikipediaWebsiteShortcut(_shortcutConsts, _favIconDownloader, _resourceService, _eventAggregator);
            }
            if (currentShortcuts == null)
            {
                var shortcuts = new List<ShortcutInfo>();

                defaultBrowserShortcut = GetDefaultBrowserShortcut();
                shortcuts.Add(defaultBrowserShortcut);

                defaultMailShortcut = GetDefaultMailClientShortcut(defaultBrowserShortcut.Name);
                // A mail shortcut is added only if one was found and has a name; a Telegram or
                // Signal shortcut whose path gave no name is left out.
                if (defaultMailShortcut != null && !string.IsNullOrEmpty(defaultMailShortcut.Name))
                {
                    shortcuts.Add(defaultMailShortcut);
                }
                shortcuts.Add(wikipediaShortcut);

                // Google is left out only on HP OEM installs; it is added for any non-OEM install
                // or any other maker.
                if (!_settingsService.Oem.IsOem || _settingsService.Oem.Manufacturer != OemManufacturer.Hp)
                {
                    shortcuts.Add(googleShortcut);
                }

                return shortcuts.ToArray();
            }

            // SingleOrDefault throws if more than one entry is flagged, so the list must hold at
            // most one default browser and at most one default mail client.
            var existingDefaultBrowserShortcut = currentShortcuts.SingleOrDefault(x => x.IsDefaultBrowser);
            if (existingDefaultBrowserShortcut != null)
            {
                defaultBrowserShortcut = GetDefaultBrowserShortcut();
                // The existing object is updated rather than replaced, so other fields it carries
                // and its position in the list are kept.
                existingDefaultBrowserShortcut.PathOrLink = defaultBrowserShortcut.PathOrLink;
                existingDefaultBrowserShortcut.IconPath = defaultBrowserShortcut.IconPath;
                existingDefaultBrowserShortcut.Name = defaultBrowserShortcut.Name;
            }

            var existingDefaultMailClientShortcut = currentShortcuts.SingleOrDefault(x => x.IsDefaultMailClient);
            if (existingDefaultMailClientShortcut != null)
            {
                // With no browser refreshed, an empty name is passed and
                // GetDefaultMailClientShortcut looks the browser up itself.
                defaultMailShortcut = GetDefaultMailClientShortcut(defaultBrowserShortcut == null ? "" : defaultBrowserShortcut.Name);
                if (defaultMailShortcut == null)
                {
                    // Removing the entry builds a new array; the caller's array is not changed.
                    var shortCutList = currentShortcuts.ToList();
                    shortCutList.Remove(existingDefaultMailClientShortcut);
                    currentShortcuts = shortCutList.ToArray();
                }
                else
                {
                    existingDefaultMailClientShortcut.PathOrLink = defaultMailShortcut.PathOrLink;
                    existingDefaultMailClientShortcut.IconPath = defaultMailShortcut.IconPath;
                    existingDefaultMailClientShortcut.Name = defaultMailShortcut.Name;
                }
            }

            return currentShortcuts;
        }

        /// <summary>
        /// Returns null when the mail handler resolves to the same descriptive name as the default
        /// browser, or when no handler, Telegram or Signal is found. The Windows mail handler is
        /// matched by the exact value "mailto:". A found Telegram or Signal install is used as the
        /// mail client.
        /// </summary>
        private ShortcutInfo GetDefaultMailClientShortcut(string defaultBrowserShortcutName)
        {
            AppShortcut defaultMailClientShortcut = null;
            var defaultMailPath = _platformServices.GetDefaultMailtoPath();

            if (defaultMailPath == "mailto:")
            {
                defaultMailClientShortcut = new WindowsMailClientAppShortcut(_shortcutConsts, _resourceService);
            }
            else
            {
                if (string.IsNullOrEmpty(defaultBrowserShortcutName))
                {
                    defaultBrowserShortcutName = GetDefaultBrowserShortcut().Name;
                }

                // A mail handler with the browser's own name is treated as no mail client, so the
                // browser is not listed twice.
                if (defaultMailPath.GetDescriptiveName() == defaultBrowserShortcutName)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(defaultMailPath))
                {
                    //try to get telegram or signal for default mail if there is no default mail client
                    var telegramPath = _platformServices.GetInstalledPathForGivenAppName("telegram.exe");

                    if (!string.IsNullOrEmpty(telegramPath))
                    {
                        // Created with icon extraction on, so the app's icon is written to disk
                        // now.
                        defaultMailClientShortcut = new AppShortcut(_resourceService, _shortcutConsts, telegramPath)
                        {
                            IsDefaultMailClient = true
                        };
                    }
                    else
                    {
                        var signalPath = _platformServices.GetInstalledPathForGivenAppName("signal.exe");

                        if (!string.IsNullOrEmpty(signalPath))
                        {
                            defaultMailClientShortcut = new AppShortcut(_resourceService, _shortcutConsts, signalPath)
                            {
                                IsDefaultMailClient = true
                            };
                        }
                    }
                }
                else
                {
                    defaultMailClientShortcut = new AppShortcut(_resourceService, _shortcutConsts, defaultMailPath)
                    {
                        IsDefaultMailClient = true
                    };
                }
            }

            return defaultMailClientShortcut;
        }

        /// <summary>
        /// Falls back to Edge on Windows 10 and to Internet Explorer elsewhere when no default
        /// browser path is known. It also uses the Edge protocol shortcut when the path contains
        /// "microsoftedge" on Windows 10. Any other path becomes a normal app shortcut.
        /// </summary>
        private ShortcutInfo GetDefaultBrowserShortcut()
        {
            AppShortcut defaultBrowserShortcut = null;
            var defaultBrowserPath = _platformServices.GetDefaultBrowserPath();
            if (string.IsNullOrEmpty(defaultBrowserPath))
            {
                if (_platformServices.OSVersion == BrabeZa.Utils.Services.Platform.OSVersion.Windows10)
                {
                    defaultBrowserShortcut = new EdgeAppShortcut(_resourceService, _shortcutConsts, _platformServices);
                }
                else
                {
                    defaultBrowserShortcut = new IExplorerAppShortcut(_resourceService, _shortcutConsts, _platformServices);
                }
            }
            else if (defaultBrowserPath.ToLower().Contains("microsoftedge") && _platformServices.OSVersion == BrabeZa.Utils.Services.Platform.OSVersion.Windows10)
            {
                defaultBrowserShortcut = new EdgeAppShortcut(_resourceService, _shortcutConsts, _platformServices);
            }
            else
            {
                // GetFullPath makes the path absolute so the shortcut and its uninstall check work
                // with a full file path.
                defaultBrowserShortcut = new AppShortcut(_resourceService, _shortcutConsts, System.IO.Path.GetFullPath(defaultBrowserPath))
                {
                    IsDefaultBrowser = true
                };
            }

            return defaultBrowserShortcut;
        }

        public ShortcutInfo GetAppShortcut(string path)
        {
            return new AppShortcut(_resourceService, _shortcutConsts, path);
        }

        public ShortcutInfo GetWebShortcut(string link)
        {
            WebsiteShortcut websiteShortcut = null;

            if (!string.IsNullOrEmpty(link) && link.ToLower().Equals("https://www.wikipedia.org"))
            {
                websiteShortcut = new WikipediaWebsiteShortcut(_shortcutConsts, _favIconDownloader, _resourceService, _eventAggregator);
            }
            else if (!string.IsNullOrEmpty(link) && link.ToLower().Equals("https://www.google.com"))
            {
                websiteShortcut = new GoogleWebsiteShortcut(_shortcutConsts, _favIconDownloader, _resourceService, _eventAggregator);
            }
            else
            {
                websiteShortcut = new WebsiteShortcut(_shortcutConsts, _favIconDownloader, _eventAggregator, link);
                // Tracked so CancelChanges can stop its background icon download.
                _addedWebsiteShortcuts.Add(websiteShortcut);
            }

            return websiteShortcut;
        }

        public ShortcutInfo[] GetUninstalledAppShortcuts(ShortcutInfo[] shortcutInfos)
        {
            var uninstalledShortcuts = new List<ShortcutInfo>();

            // Protocol shortcuts are not files, so they are kept out of the deleted-file check.
            var linksToCheck = shortcutInfos.Select(x => x.PathOrLink).Where(x => x != "mailto:" && x != "microsoft-edge:").ToArray();

            var notExistLinks = _diskIOService.GetDeletedFileNames(linksToCheck);

            foreach (var shortcutInfo in shortcutInfos.ToList())
            {
                // Matching ignores case, so a path reported in different case still marks the
                // shortcut as uninstalled.
                if (notExistLinks.Any(x => x.ToLower() == shortcutInfo.PathOrLink.ToLower()))
                {
                    uninstalledShortcuts.Add(shortcutInfo);
                }
            }

            return uninstalledShortcuts.ToArray();
        }

        /// <summary>
        /// Downloads icons synchronously for website shortcuts that still use the default icon and
        /// updates IconPath on success; the array is changed in place and returned. The static lock
        /// makes calls from every instance run one at a time.
        /// </summary>
        public ShortcutInfo[] TryToFetchMissingFavIcons(ShortcutInfo[] shortcutInfos)
        {
            lock (_locker)
            {
                foreach (var predefinedShortcutFavIconInfo in shortcutInfos.Where(x => x.Type == ShortcutType.WebsiteLink && x.IconPath.Contains(_shortcutConsts.DefaultShortcutLocation.FileName)))
                {
                    // Runs under the default id, not a shortcut's own id, so a shortcut's
                    // CancelGetFavIcon does not stop this download.
                    if (_favIconDownloader.GetFavIcon(predefinedShortcutFavIconInfo.PathOrLink))
                    {
                        predefinedShortcutFavIconInfo.IconPath = _favIconDownloader.GetFavIconFullPath(predefinedShortcutFavIconInfo.PathOrLink).ToString();
                    }
                }
            }

            return shortcutInfos;
        }

        public void CancelChanges()
        {
            // Only custom website shortcuts added since the last Reset are cancelled; downloads
            // already finished are left as they are.
            foreach (var websiteShortcut in _addedWebsiteShortcuts)
            {
                websiteShortcut.CancelGetFavIcon();
            }
            Reset();
        }

        public void CommitChanges()
        {
            // Committing keeps the downloads running and only forgets the shortcuts, so a later
            // CancelChanges cannot reach them.
            Reset();
        }

        public void Reset()
        {
            _addedWebsiteShortcuts.Clear();
        }

        #region EventHandler

        /// <summary>
        /// Republishes each download result on the UI thread so view code can update the shortcut
        /// without switching threads itself.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(FavIconDownloadCompletedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            _eventAggregator.PublishOnUIThread(new CreatingWebShortcutCompletedEvent(message.IsSuccess, message.Shortcut));
        }

        #endregion

        /// <summary>
        /// Static, so it serialises icon fetching across every ShortcutCreator instance, not just
        /// one.
        /// </summary>
        private static readonly object _locker = new object();
    }
}
