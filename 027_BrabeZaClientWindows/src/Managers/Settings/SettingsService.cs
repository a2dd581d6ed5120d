/*
 * Keeps the client's user preferences in the application settings object `Settings.Default`, plus
 * a few values in two typed storages: a writable side storage and a read-only classes storage.
 * Nearly every property reads through `GetAppConfigValue` and writes through `SetAppConfigValue`,
 * which changes the value, saves the settings under a shared static lock, then raises a property
 * change. OEM status and MS Store origin are worked out from keys in the classes storage; MS Store
 * origin once in the constructor, OEM status on first use and then cached. The constructor also
 * watches the application status, and resets a group of connection-related settings when the
 * client drops back to NotConnected after having been Connected. `Upgrade` carries settings over
 * from a previous version, first merging per-install local settings folders so the previous
 * version's `user.config` can be found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Client.Windows.Properties;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Managers.Settings {
  using Settings = BrabeZa.Client.Windows.Properties.Settings;
  public class SettingsService : PropertyChangedBase, ISettingsService {
    private const string AppName = "BrabeZa";
    private const string AppExeName = "BrabeZa.exe";

    private static readonly ILog Log = LogManager.GetLogger<SettingsService>();
    /// <summary>
    /// Static because `Settings.Default` is one shared object; it serializes each change-and-save
    /// in `SetAppConfigValue` and the whole sequence in `Upgrade`. Reads in `GetAppConfigValue` do
    /// not take it.
    /// </summary>
    private static readonly object _settingsLock = new object();

    private readonly ITypedStorage _sideStorage;
    private readonly IReadOnlyTypedStorage _classesStorage;
    private readonly ISystemService _systemService;
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// Null until `Oem` is first read, then cached for the life of this instance, so later changes
    /// to the OEM keys in classes storage are not seen.
    /// </summary>
    private OemSettings _oem;

    public TimingSettings Timings { get; set; } = TimingSettings.Normal;

    public TestingSettings Testing { get; set; } = TestingSettings.Disabled;

    [ImportingConstructor]
    public SettingsService(
      [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
      [Import("ClassesStorage")] IReadOnlyTypedStorage classesStorage,
      ISystemService systemService,
      IApplicationCoreService applicationCoreService,
      IEventAggregator eventAggregator) {
      _sideStorage = sideStorage ?? throw new ArgumentNullException(nameof(sideStorage));
      _classesStorage = classesStorage ?? throw new ArgumentNullException(nameof(classesStorage));
      _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
      _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
      // Computed once here; `IsMsStoreOriginal` never re-reads storage.
      IsMsStoreOriginal = GetMsStore();

      // Fires only when the status becomes NotConnected and the history holds a Connected entry,
      // so the NotConnected status at startup, before any connection, does not reset anything.
      // Example: NotConnected, Connected, NotConnected triggers one reset.
      applicationCoreService.ObserveProperty(x => x.CurrentStatus)
        .Where(x => applicationCoreService.StatusHistory.Any(h => h.Status == ApplicationStatus.Connected) &&
          x == ApplicationStatus.NotConnected)
        .Subscribe(y => {
          ResetSettingsToInitialValues();
        });
    }

    /// <summary>
    /// Opening the exe configuration throws `ConfigurationErrorsException` when the user config
    /// file cannot be parsed; the named file is then deleted and `Settings.Default` reloaded, so
    /// values fall back to their defaults instead of failing on later reads.
    /// </summary>
    public static void Check() {
      try {
        ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
      } catch (ConfigurationErrorsException configEx) {
        File.Delete(configEx.Filename);
        Settings.Default.Reload();
      }
    }

    #region ISettingsService Members

    /// <summary>
    /// Version of the assembly that contains this class.
    /// </summary>
    public Version CurrentVersion => Assembly.GetExecutingAssembly().GetName().Version;

    public Version LastRunVersion {
      // `new Version(string)` throws if the stored text is null, empty or not a valid version, so
      // callers reading this before a version was ever stored must handle the exception.
      get => GetAppConfigValue(x => new Version(x.LastRunVersion));
      set => SetAppConfigValue(x => { x.LastRunVersion = value.ToString(); });
    }

    public Version LastActivatedVersion {
      get => GetAppConfigValue(x => new Version(x.LastActivatedVersion));
      set => SetAppConfigValue(x => { x.LastActivatedVersion = value.ToString(); });
    }

    public bool IsBrowserExtensionNotificationClosed {
      get => GetAppConfigValue(x => x.IsBrowserExtensionNotificationClosed);
      set => SetAppConfigValue(x => { x.IsBrowserExtensionNotificationClosed = value; });
    }

    public bool HasPreConnectionHintBeenShown {
      get => GetAppConfigValue(x => x.HasPreConnectionHintBeenShown);
      set => SetAppConfigValue(x => { x.HasPreConnectionHintBeenShown = value; });
    }

    public bool HasPostConnectionHintBeenShown {
      get => GetAppConfigValue(x => x.HasPostConnectionHintBeenShown);
      set => SetAppConfigValue(x => { x.HasPostConnectionHintBeenShown = value; });
    }

    public bool HasShortcutsHintBeenShown {
      get => GetAppConfigValue(x => x.HasShortcutsHintBeenShown);
      set => SetAppConfigValue(x => { x.HasShortcutsHintBeenShown = value; });
    }

    public bool HasBugReportHintBeenShown {
      get => GetAppConfigValue(x => x.HasBugReportHintBeenShown);
      set => SetAppConfigValue(x => { x.HasBugReportHintBeenShown = value; });
    }

    public bool HasWhatsNewAdvancedProtectionBeenShown {
      get => GetAppConfigValue(x => x.HasWhatsNewAdvancedProtectionBeenShown);
      set => SetAppConfigValue(x => { x.HasWhatsNewAdvancedProtectionBeenShown = value; });
    }

    public bool ShowAdvancedProtectionBump {
      get => GetAppConfigValue(x => x.ShowAdvancedProtectionBump);
      set => SetAppConfigValue(x => { x.ShowAdvancedProtectionBump = value; });
    }

    public bool ShowEnableLightwayTurboBump {
      get => GetAppConfigValue(x => x.ShowEnableLightwayTurboBump);
      set => SetAppConfigValue(x => { x.ShowEnableLightwayTurboBump = value; });
    }

    public bool DipNotConfiguredBumpShown {
      get => GetAppConfigValue(x => x.DipNotConfiguredBumpShown);
      set => SetAppConfigValue(x => { x.DipNotConfiguredBumpShown = value; });
    }

    public bool HasWhatsNewLightwayPostQuantumBeenShown {
      get => GetAppConfigValue(x => x.HasWhatsNewLightwayPostQuantumBeenShown);
      set => SetAppConfigValue(x => { x.HasWhatsNewLightwayPostQuantumBeenShown = value; });
    }

    public IReadOnlyCollection<string> ConnectionTimeInfo {
      // A missing collection reads as an empty array; the result is a fresh array, so changing it
      // does not touch the stored settings.
      get => GetAppConfigValue(x => x.ConnectionTimeInfo?.Cast<string>().ToArray() ?? new string[0]);
      set => SetAppConfigValue(x => {
        x.ConnectionTimeInfo = value.ToStringCollection();
      });
    }

    public string CurrentLanguage {
      get => GetAppConfigValue(x => x.CurrentLanguage);
      // Passes `false` so a failed save is rethrown to the caller; the in-memory value is already
      // changed at that point.
      set => SetAppConfigValue(x => { x.CurrentLanguage = value; }, false);
    }

    public bool DidUserSeeTheWeakProtocolMessage {
      get => GetAppConfigValue(x => x.DidUserSeeTheWeakProtocolMessage);
      set => SetAppConfigValue(x => { x.DidUserSeeTheWeakProtocolMessage = value; });
    }

    public int TimesToLaunchBeforeBrowserPromo {
      get => GetAppConfigValue(x => x.TimesToLaunchBeforeBrowserPromo);
      set => SetAppConfigValue(x => { x.TimesToLaunchBeforeBrowserPromo = value; });
    }

    /// <summary>
    /// On HP OEM machines the option reads as false until the user has set it once; after that the
    /// stored value is returned as on any other machine.
    /// </summary>
    public bool ShowShortcutsAfterVPNConnects {
      get {
        if (Oem.IsOem && (Oem.Manufacturer == OemManufacturer.Hp) &&
            (!GetAppConfigValue(x => x.HasShowShortcutsAfterVPNConnectsBeenModified))) {
          return false;
        }

        return GetAppConfigValue(x => x.ShowShortcutsAfterVPNConnects);
      }
      set {
        // Marks the option as user-modified on the first write, which turns off the HP override in
        // the getter for good.
        if (!GetAppConfigValue(x => x.HasShowShortcutsAfterVPNConnectsBeenModified)) {
          SetAppConfigValue(x => { x.HasShowShortcutsAfterVPNConnectsBeenModified = true; });
        }

        SetAppConfigValue(x => { x.ShowShortcutsAfterVPNConnects = value; });
        // `SetAppConfigValue` already raises the change for this property on each call, so a
        // single set can notify two or three times.
        NotifyOfPropertyChange(() => ShowShortcutsAfterVPNConnects);
      }
    }

    public bool? IsFirstTimeInstallation {
      get => GetAppConfigValue(x => x.IsFirstTimeInstallation);
      // Save failures propagate to the caller, as with `CurrentLanguage`.
      set => SetAppConfigValue(x => { x.IsFirstTimeInstallation = value; }, false);
    }

    public DateTime LastIAMChangeTime {
      get => GetAppConfigValue(x => x.LastIAMChangeTime);
      set => SetAppConfigValue(x => { x.LastIAMChangeTime = value; });
    }

    public int LastSeenIAMIndex {
      get => GetAppConfigValue(x => x.LastSeenIAMIndex);
      set => SetAppConfigValue(x => { x.LastSeenIAMIndex = value; });
    }

    public string LocationPickerWindowPlacement {
      get => GetAppConfigValue(x => x.LocationPickerWindowPlacement);
      set => SetAppConfigValue(x => { x.LocationPickerWindowPlacement = value; });
    }

    public ShortcutInfo[] Shortcuts {
      get {
        try {
          var str = GetAppConfigValue(x => x.Shortcuts);
          // An empty or missing string reads as null. A string that fails to deserialize is logged
          // and also reads as null, so callers cannot tell it apart from having no shortcuts.
          return string.IsNullOrEmpty(str) ? null : str.FromJson<ShortcutInfo[]>();
        } catch (Exception ex) {
          Log.ErrorFormat("Cannot deserialize from Shortcut array. Error is {0}", ex.ToString());
        }

        return null;
      }
      set {
        // Null is stored as null rather than as JSON, which the getter maps back to null.
        SetAppConfigValue(x => { x.Shortcuts = value == null ? null : value.ToJson(); });
        NotifyOfPropertyChange(() => Shortcuts);
      }
    }

    public OemSettings Oem => _oem ?? (_oem = GetOem());

    public bool IsMsStoreOriginal { get; }

    public DateTime? FreeTrialActivationTime {
      // Kept in side storage, not in the settings file. A stored value equal to
      // `default(DateTime)` is reported as null.
      get => _sideStorage?.Load<DateTime>(nameof(FreeTrialActivationTime)) is var result && result == default(DateTime) ? null : result;
      set {
        // Write-once: saves only while the stored value is still `default(DateTime)`. A null value
        // is ignored, a later value never overwrites the first, and no property change is raised.
        if (value.HasValue && _sideStorage?.Load<DateTime>(nameof(FreeTrialActivationTime)) == default(DateTime)) {
          _sideStorage.Save(nameof(FreeTrialActivationTime), value.Value);
        }
      }
    }

    public DateTime? KnownPaidActivationTime {
      get => GetAppConfigValue(x => x.KnownPaidActivationTime);
      set => SetAppConfigValue(x => { x.KnownPaidActivationTime = value; });
    }

    public int SuccessfullyConnectCount {
      get => GetAppConfigValue(x => x.SuccessfullyConnectCount);
      set => SetAppConfigValue(x => { x.SuccessfullyConnectCount = value; });
    }

    public DateTime? SetupOtherDevicesBumpLastShownTime {
      get => GetAppConfigValue(x => x.SetupOtherDevicesBumpLastShownTime);
      set => SetAppConfigValue(x => { x.SetupOtherDevicesBumpLastShownTime = value; });
    }

    public bool HasConnectedSuccessfully {
      get => GetAppConfigValue(x => x.HasConnectedSuccessfully);
      set => SetAppConfigValue(x => { x.HasConnectedSuccessfully = value; });
    }

    public bool IsSetUpOtherDevicesUsed {
      get => GetAppConfigValue(x => x.IsSetUpOtherDevicesUsed);
      set => SetAppConfigValue(x => { x.IsSetUpOtherDevicesUsed = value; });
    }

    public DateTime? LastLogonTime {
      get => GetAppConfigValue(x => x.LastLogonTime);
      set => SetAppConfigValue(x => { x.LastLogonTime = value; });
    }

    public bool SetPasswordBumpHasBeenShownAfter1Day {
      get => GetAppConfigValue(x => x.SetPasswordBumpHasBeenShownAfter1Day);
      set => SetAppConfigValue(x => { x.SetPasswordBumpHasBeenShownAfter1Day = value; });
    }

    public bool SetPasswordBumpHasBeenShownAfter5Day {
      get => GetAppConfigValue(x => x.SetPasswordBumpHasBeenShownAfter5Day);
      set => SetAppConfigValue(x => { x.SetPasswordBumpHasBeenShownAfter5Day = value; });
    }

    public DateTime? SetPasswordBumpLastShownTimeForPaid {
      get => GetAppConfigValue(x => x.SetPasswordBumpLastShownTimeForPaid);
      set => SetAppConfigValue(x => { x.SetPasswordBumpLastShownTimeForPaid = value; });
    }

    public bool ShowSuccessfulUpdate {
      get => GetAppConfigValue(x => x.ShowSuccessfulUpdate);
      set => SetAppConfigValue(x => { x.ShowSuccessfulUpdate = value; });
    }

    public bool LightwayTurboOptionsBannerClosed {
      get => GetAppConfigValue(x => x.LightwayTurboOptionsBannerClosed);
      set => SetAppConfigValue(x => { x.LightwayTurboOptionsBannerClosed = value; });
    }

    #endregion

    /// <summary>
    /// Only the presence of the key matters, not its value; any storage exception is treated as
    /// "not an MS Store upgrade".
    /// </summary>
    private bool GetMsStore() {
      Log.Debug("Loading MS Store settings");
      try {
        if (_classesStorage.Load<string>("XMSStore.Enabled") == null) {
          return false;
        }

        Log.Info("This is a version upgraded from an MS Store version of the app.");
        return true;
      } catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// Guest sessions are always non-OEM. Otherwise the hash of the system UUID string must match
    /// the integer stored under `XOem`; a missing UUID is hashed from the empty GUID's string. Any
    /// exception falls back to non-OEM.
    /// </summary>
    private OemSettings GetOem() {
      Log.Debug("Loading OEM settings");
      try {
        if (_systemService.IsGuest()) {
          return new OemSettings(_sideStorage);
        }

        int uuid = (_systemService.GetSystemUuid() ?? Guid.Empty.ToString()).GetHashCode();
        if (_classesStorage.Load<int>("XOem") == uuid) {
          Log.Info("The machine is an OEM machine");

          // If the manufacturer text is missing or unknown, `TryParse` leaves the enum's default
          // value and the machine is still treated as OEM.
          Enum.TryParse(_classesStorage.Load<string>("XOem.Manufacturer"), true,
            out OemManufacturer parsedManufacturer);
          var affiliateId = _classesStorage.Load<string>("XOem.AffiliateId");
          // Setup counts as finished when the time key exists, whatever its value.
          var setupFinished = _classesStorage.Load<string>("XOem.Time") != null;

          var result = new OemSettings(_sideStorage, parsedManufacturer, setupFinished, affiliateId);
          Log.Debug("OEM settings: " + result.ToJson());

          return result;
        }

        Log.Info("The machine is not an OEM machine");
        return new OemSettings(_sideStorage);
      } catch (Exception ex) {
        Log.Error("Error on getting OEM setting. Falling back to non-OEM status.", ex);
        return new OemSettings(_sideStorage);
      }
    }

    /// <summary>
    /// No effect on non-OEM machines. Cancelling stores the current time as invariant-culture text,
    /// and only if no time is stored yet, so repeated cancels keep the first timestamp;
    /// un-cancelling deletes it.
    /// </summary>
    public void SetOemIsCancelled(bool isCancelled) {
      if (!Oem.IsOem) {
        return;
      }

      var oldIsCancelled = _sideStorage.Load<string>("OemTime") != null;
      if (isCancelled && !oldIsCancelled) {
        _sideStorage.Save("OemTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
      } else if (!isCancelled && oldIsCancelled) {
        _sideStorage.Delete<string>("OemTime");
      }

      Log.Debug("New OEM settings: " + Oem.ToJson());
    }

    /// <summary>
    /// No effect on non-OEM machines; the side storage is written only when the email differs from
    /// the stored one.
    /// </summary>
    public void SetFreeTrialEmail(string freeTrialEmail) {
      if (!Oem.IsOem) {
        return;
      }

      var prevFreeTrialEmail = _sideStorage.Load<string>("FreeTrialRegisteredEmailAddress");
      if (freeTrialEmail != prevFreeTrialEmail) {
        _sideStorage.Save("FreeTrialRegisteredEmailAddress", freeTrialEmail);
      }

      Log.Debug("New OEM settings: " + Oem.ToJson());
    }

    /// <summary>
    /// Runs only while `UpdateRequired` is true and clears it at the end, so the migration runs
    /// once per new settings file. Folder merging must come before `Settings.Default.Upgrade()`,
    /// which only looks for a previous version's settings next to the current version's folder.
    /// </summary>
    public void Upgrade() {
      if (Settings.Default.UpdateRequired) {
        lock (_settingsLock) {
          Settings.Default.PersistTheConfigFile = !Settings.Default.PersistTheConfigFile; //  Required for Settings.Default.Save() to work here!
          Settings.Default.Save();

          CombineLocalAppDataFolders(CurrentVersion.ToString());
          Log.Info("UpdateRequired is true");
          Settings.Default.Upgrade();
          Settings.Default.UpdateRequired = false;
          Settings.Default.Save();
        }
      } else {
        Log.Info("No update required");
      }
    }

    /// <summary>
    /// Combines the local app config folders into one when the current version is the latest one
    /// </summary>
    /// <param name="currentVersion">Current version of the app</param>
    public void CombineLocalAppDataFolders(string currentVersion) {
      try {
        string[] dirs = Directory.GetDirectories(
          Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName),
          $"{AppExeName}*");
        Log.Info($"CurrentVersion is {currentVersion}. App config folders are {(dirs == null ? "" : string.Join(",", dirs))}");

        // Merging is only attempted when the app has settings under more than one exe folder.
        if (dirs.Count() > 1) {
          Log.Info("There are more then 1 local app folder");

          var folderStructure = new Dictionary<string, string>();
          foreach (var dir in dirs) {
            foreach (var versionVariance in Directory.GetDirectories(dir)) {
              var dirInfo = new DirectoryInfo(versionVariance);

              // Skip duplicate versions
              if (!folderStructure.ContainsKey(dirInfo.Name)) {
                folderStructure.Add(dirInfo.Name, dirInfo.FullName);
              } else {
                Log.Warn($"Skipping joining previous app version config as it exists in multiple folders: { dirInfo.FullName }");
              }
            }
          }
          Log.Info($"Folder Structure is {string.Join(",", folderStructure.Values.ToList())}");

          var orderedVersionNumbers = folderStructure.Keys.OrderByDescending(x => Version.TryParse(x, out var v) ? v : null).ThenByDescending(x => x).ToList();
          if (orderedVersionNumbers[0] == currentVersion) {
            Log.Info("Local app folders are combining");

            var combinedVersionPath = folderStructure[orderedVersionNumbers[0]].Replace(orderedVersionNumbers[0], orderedVersionNumbers[1]);
            DirectoryInfo combinedVersionDirInfo = Directory.CreateDirectory(combinedVersionPath);

            // Copy user setting from prior version into combined version
            File.Copy($"{folderStructure[orderedVersionNumbers[1]]}\\user.config", $"{combinedVersionDirInfo.FullName}\\user.config", true);

            // Remove old local app folders
            foreach (var dirToDel in dirs.Where(x => x != folderStructure[orderedVersionNumbers[0]].Replace($"\\{orderedVersionNumbers[0]}", ""))) {
              Directory.Delete(dirToDel, true);
            }
          }

          Log.Info("Local app folders combining operation has been completed");
        }
      } catch (Exception ex) {
        // All errors are logged at Info and swallowed, so a failed merge never stops `Upgrade`.
        Log.Info($"There is an error while combining the local app folders {ex.ToString()}");
      }
    }

    /// <summary>
    /// Reads without the lock, so a read can run while another thread is in the middle of a save.
    /// </summary>
    private T GetAppConfigValue<T>(Func<Settings, T> getter) => getter(Settings.Default);

    /// <summary>
    /// `propertyName` comes from the calling property's setter, so each wrapper property raises a
    /// change for itself without naming it.
    /// </summary>
    private void SetAppConfigValue(
      Action<Settings> setter,
      bool catchException = true,
      [CallerMemberName] string propertyName = null) {
      lock (_settingsLock) {
        setter(Settings.Default);
        try {
          Settings.Default.Save();
        } catch (Exception ex) {
          Log.ErrorFormat("Error trying to save settings", ex);
          if (!catchException)
            throw;
        }
      }

      // Raised outside the lock, and only when no exception escaped the save.
      NotifyOfPropertyChange(propertyName);
    }

    /// <summary>
    /// Each assignment goes through its property setter, so every line saves the settings
    /// separately and raises its own change. Setting `ShowShortcutsAfterVPNConnects` also marks it
    /// user-modified, so after a reset the HP OEM override no longer applies.
    /// </summary>
    private void ResetSettingsToInitialValues() {
      HasShortcutsHintBeenShown = false;
      ShowShortcutsAfterVPNConnects = true;
      Shortcuts = null;
      SetupOtherDevicesBumpLastShownTime = null;
      SuccessfullyConnectCount = 0;
      IsSetUpOtherDevicesUsed = false;
      HasConnectedSuccessfully = false;
      SetPasswordBumpHasBeenShownAfter1Day = false;
      SetPasswordBumpHasBeenShownAfter5Day = false;
      SetPasswordBumpLastShownTimeForPaid = null;
    }
  }
}
