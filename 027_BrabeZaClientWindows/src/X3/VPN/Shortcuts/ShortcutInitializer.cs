/*
 * Keeps the saved shortcut list in the settings service and turns it into tile view models.
 * Initialise seeds the list, deletes icon files no shortcut uses, fetches favicons on a background
 * task and writes the built-in default favicon to disk. RemoveUninstalledAppsShortcuts drops app
 * shortcuts whose apps are gone. Every change to the list goes through LogAndSetTheShortcuts, so
 * each write is logged. The default icon's file name marks website shortcuts that still show the
 * placeholder instead of their own favicon.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
  public class ShortcutInitializer : PropertyChangedBase, IShortcutInitializer
  {
    private readonly IUserWebBrowser _userWebBrowser;
    private readonly IResourceService _resourceService;
    private readonly IDiskIOService _diskIOService;
    private readonly IShortcutConsts _shortcutConsts;
    private readonly IShortcutCreator _shortcutCreator;
    private readonly ISettingsService _settingsService;
    private readonly IAppWindowManager _appWindowManager;

    /// <summary>
    /// Set for the span of the background favicon retry; readers can check it to see whether a
    /// retry is still running.
    /// </summary>
    private bool _isRetryFetchFavIconsInProgress = false;
    /// <summary>
    /// Makes the uninstalled-app cleanup run at most once per instance, even when it removed
    /// nothing.
    /// </summary>
    private bool _hasRemovedUninstalledAppsShortcuts = false;
    /// <summary>
    /// Set before the resource is written, so the write is tried at most once per instance even if
    /// it throws.
    /// </summary>
    private bool _isPersistDefaultFavIconCalled = false;
    private static readonly ILog Log = LogManager.GetLogger<ShortcutInitializer>();
    private static object _locker = new object();

    public ShortcutInitializer(
      ISettingsService settingsService,
      IAppWindowManager appWindowManager,
      IUserWebBrowser userWebBrowser, 
      IShortcutConsts shortcutConsts, 
      IShortcutCreator shortcutCreator,
      IDiskIOService diskIOService,
      IResourceService resourceService)
    {
      _shortcutCreator = shortcutCreator ?? throw new ArgumentNullException(nameof(shortcutCreator));
      _shortcutConsts = shortcutConsts ?? throw new ArgumentNullException(nameof(shortcutConsts));
      _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
      _appWindowManager = appWindowManager ?? throw new ArgumentNullException(nameof(appWindowManager));
      _userWebBrowser = userWebBrowser ?? throw new ArgumentNullException(nameof(userWebBrowser));
      _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
      _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
    }

    public bool IsRetryFetchFavIconsInProgress
    {
      get
      {
        lock (_locker)
        {
          return _isRetryFetchFavIconsInProgress;
        }
      }
      set
      {
        lock (this)
        {
          _isRetryFetchFavIconsInProgress = value;
        }
      }
    }

    public void Initialise()
    {
      // The initial list is stored first, because each later step reads the shortcuts back from
      // the settings service.
      LogAndSetTheShortcuts(_shortcutCreator.GetInitialShortcuts(_settingsService.Shortcuts), "Initializing shortcuts");

      RemoveUnusedIcons();
      // This only starts a task, so Initialise can return before the favicon retry finishes.
      RetryFetchFavIcons();
      PersistDefaultFavIcon();

    }

    public void RemoveUninstalledAppsShortcuts()
    {
     
      if(!_hasRemovedUninstalledAppsShortcuts)
      {
        // A null saved list becomes an empty array. Only shortcuts of type AppPath are checked for
        // an uninstalled app.
        var removableApps = _shortcutCreator
          .GetUninstalledAppShortcuts(_settingsService.Shortcuts?.Where(x => x.Type == ShortcutType.AppPath).ToArray() ?? new ShortcutInfo[] { });

        if (removableApps.Any())
        {
          List<ShortcutInfo> jsonObject = new List<ShortcutInfo>(_settingsService.Shortcuts);
          foreach (var removableApp in removableApps)
          {
            // Paths are compared case-insensitively by lowering both sides. SingleOrDefault throws
            // if two saved shortcuts share that path.
            var shortcutToBeRemoved = jsonObject.SingleOrDefault(x => x.PathOrLink.ToLower() == removableApp.PathOrLink.ToLower());
            if (shortcutToBeRemoved != null)
              jsonObject.Remove(shortcutToBeRemoved);
          }
          LogAndSetTheShortcuts(jsonObject.ToArray(), "Removing uninstalled apps shortcuts");
        }

        _hasRemovedUninstalledAppsShortcuts = true;
      }
    }

    
    /// <summary>
    /// Builds one tile per shortcut: AppPath entries become app tiles and every other type becomes
    /// a web tile. A null array counts as empty.
    /// </summary>
    public List<IShortcutViewModelBase> PrepareShortcuts(ShortcutInfo[] shortcutInfos)
    {
      List<IShortcutViewModelBase> shortcutViewModels = new List<IShortcutViewModelBase>();
      if (shortcutInfos == null)
        shortcutInfos = new ShortcutInfo[] { };
      for (int i = 0; i < shortcutInfos.Length; i++)
      {
        ShortcutViewModel shortcutViewModel = null;
        if (shortcutInfos[i].Type == ShortcutType.AppPath)
        {
          shortcutViewModel = new AppShortcutViewModel()
          {
            Name = shortcutInfos[i].Name,
            Icon = shortcutInfos[i].IconPath,
            AppPathOrWebLink = shortcutInfos[i].PathOrLink
          };
        }
        else
        {
          shortcutViewModel = new WebShortcutViewModel(_userWebBrowser)
          {
            Name = shortcutInfos[i].Name,
            Icon = shortcutInfos[i].IconPath,
            AppPathOrWebLink = shortcutInfos[i].PathOrLink
          };
        }
        shortcutViewModels.Add(shortcutViewModel);
      }
      // Pads the list with add tiles up to five. For example, 3 shortcuts give 3 tiles plus 2 add
      // tiles. With 5 or more shortcuts, nothing is added and none are dropped.
      for (int i = shortcutInfos.Length; i < 5; i++)
      {
        shortcutViewModels.Add(new AddShortcutViewModel(_appWindowManager));
      }
      return shortcutViewModels;
    }

    public void RetryFetchFavIcons()
    {
       Task.Run(() =>
       {
         IsRetryFetchFavIconsInProgress = true;
         // Counts website shortcuts whose icon path still contains the default icon's file name,
         // meaning they have no favicon of their own yet.
         var shortcutsToRetry = _settingsService.Shortcuts.Count(x => x.Type == ShortcutType.WebsiteLink && x.IconPath.Contains(_shortcutConsts.DefaultShortcutLocation.FileName));
         if (shortcutsToRetry > 0)
         {
           var fetchedFavIjons = _shortcutCreator.TryToFetchMissingFavIcons(_settingsService.Shortcuts);

           // The fetched list is saved only if the placeholder count changed. For example, 4
           // placeholders before and 4 after means no save, while 4 before and 1 after saves the
           // list.
           if (fetchedFavIjons.Count(x => x.Type == ShortcutType.WebsiteLink && x.IconPath.Contains(_shortcutConsts.DefaultShortcutLocation.FileName)) != shortcutsToRetry)
             LogAndSetTheShortcuts(fetchedFavIjons, "Retry fetch favIcons saving");
         }
         // Raised whether or not anything was fetched, so listeners learn the retry has ended.
         NotifyOfPropertyChange("RetryFetchFavIconsCallCompleted");
         IsRetryFetchFavIconsInProgress = false;
       });
    }

    private void RemoveUnusedIcons()
    {
      try
      {
        var filesForRemoval = new List<DiskLocation>();

        // Lists the files in the default icon's directory, leaving out the default icon itself.
        var unsedDefaultFavicons = _diskIOService.GetFileNames(_shortcutConsts.DefaultShortcutLocation.Directory)
          .Where(x => x != _shortcutConsts.DefaultShortcutLocation.FileName).ToList();

        foreach (var iconFileName in unsedDefaultFavicons)
        {
           // A file is kept while any shortcut's icon path ends in that file name. All other files
           // are queued for deletion.
           if(!_settingsService.Shortcuts.Any(x=> _diskIOService.GetFileName(x.IconPath) == iconFileName))
             filesForRemoval.Add(new DiskLocation(DiskArea.Local, _shortcutConsts.ShortcutImageFolderSubPath, iconFileName));
        }
        _diskIOService.DeleteFiles(filesForRemoval);
      }
      catch (Exception ex)
      {
        // Any failure while listing or deleting is logged as a warning and does not stop
        // Initialise.
        Log.WarnFormat("Cannot delete unused shortcut icons, error is : {0}", ex.ToString());
      }
    }
    private void PersistDefaultFavIcon()
    {
      var diskLocation = _shortcutConsts.DefaultShortcutLocation;
     
      // Writes the embedded favicon only when the file is missing from disk.
      if (!_isPersistDefaultFavIconCalled && !_diskIOService.IsFileExists(diskLocation))
      {
        _isPersistDefaultFavIconCalled = true;
        _resourceService.PersistAResourceImageToDisk(diskLocation, _shortcutConsts.PredefinedFavIconResourcePath);
      }
    }

    private void LogAndSetTheShortcuts(ShortcutInfo[] shortcutInfos, string logDescription)
    {
      _settingsService.Shortcuts = shortcutInfos;
      // Reads the list back from the settings service, so the log shows what the service holds
      // after the assignment.
      var shortcutsJson = _settingsService.Shortcuts == null ? "null" : _settingsService.Shortcuts.ToJson();
      Log.Info(logDescription + " with the data : " + shortcutsJson);
    }
  }
}
