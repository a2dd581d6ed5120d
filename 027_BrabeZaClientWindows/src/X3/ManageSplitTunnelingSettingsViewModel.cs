/*
 * Backs a dialog for editing the split-tunneling mode and its two app lists, held in a Preferences
 * instance built at construction. Activation loads the mode and lists from that instance,
 * collapses browser entries that Save expands, and adds stored manual apps to the scanner's app
 * collection. AddApplication sends the lists through a picker view model that lives as long as
 * this object, so its selections carry over between calls. Save writes the mode and both lists
 * back after adding extra Edge, Internet Explorer and Opera paths, and Cancel rebuilds the lists
 * from Preferences. Changing the mode while active, adding and removing are refused when
 * CanUpdateSettings returns false.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using Preferences = BrabeZa.Client.Engine.Preferences;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Options;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Platform;
using System.IO;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Utils;
using static System.String;
using System.ServiceProcess;

namespace BrabeZa.Client.Windows.X3
{
    public class ManageSplitTunnelingSettingsViewModel : DetectActiveWindowScreen, IManageSplitTunnelingSettingsViewModel
    {
        private readonly IWindowManager _windowManager;
        private static readonly ILog Log = LogManager.GetLogger<ManageSplitTunnelingSettingsViewModel>();

        private readonly SplitTunnelingAppsPickerViewModel _viewModel;
        private readonly IScanAppsForSplitTunneling _scanAppsForSplitTunneling;
        private readonly IOptionsOperations _optionsOperations;
                
        private readonly IEnvironmentService _environmentService;
        private readonly IPlatformServices _platformServices;
        private readonly IFeatureProvider _featureProvider;
        
        /// <summary>
        /// Holds the scanner's own Apps collection, not a copy, so the manual apps added during
        /// activation show up wherever that collection is used.
        /// </summary>
        private readonly ObservableCollection<SplitTunnelingAppDetails> _apps;

        private Preferences _preferences;
        private ObservableCollection<SplitTunnelingAppDetails> _blackListApps = new ObservableCollection<SplitTunnelingAppDetails>();
        private ObservableCollection<SplitTunnelingAppDetails> _whiteListApps = new ObservableCollection<SplitTunnelingAppDetails>();
        private SplitTunnelingAppDetails _selectedWhitelistedApp;
        private SplitTunnelingAppDetails _selectedBlacklistedApp;
        private SplitTunnelingSettings _splitTunnelingSettings;

        public ManageSplitTunnelingSettingsViewModel(IPreferencesService preferences,
                        IWindowManager windowManager,
                        IScanAppsForSplitTunneling scanAppsForSplitTunneling,
                        IOptionsOperations optionsOperations,
                        IEnvironmentService environmentService,
                        IPlatformServices platformServices,
                        IWindowIdleDetector windowIdleDetector,
                        IFeatureProvider featureProvider) : base(windowIdleDetector)
        {
            _optionsOperations = optionsOperations;
            _environmentService = environmentService;
            _scanAppsForSplitTunneling = scanAppsForSplitTunneling;
            _apps = scanAppsForSplitTunneling.Apps;
            // Created once and reused by every AddApplication call; OnActivateAsync seeds its
            // selected lists, and AddApplication reads them back after the dialog closes.
            _viewModel = new SplitTunnelingAppsPickerViewModel(IoC.Get<IDialogService>(), windowIdleDetector);
            _windowManager = windowManager;
            _platformServices = platformServices;
            _featureProvider = featureProvider;
            // All edits in this dialog go to this Preferences instance; Save and Cancel work only
            // on it and never touch preferences.Preferences again.
            Preferences = Preferences.CloneFrom(preferences.Preferences);
            WindowTitle = LanguageHelper.ReadKey("options.split_tunneling_settings_screen_window.title");
        }

        public Preferences Preferences
        {
            get { return _preferences; }
            set { this.SetProperty(ref _preferences, value); }
        }

        public string WindowTitle { get; private set; }

        public ObservableCollection<SplitTunnelingAppDetails> BlacklistApps
        {
            get { return _blackListApps; }
            set { this.SetProperty(ref _blackListApps, value); }
        }

        public ObservableCollection<SplitTunnelingAppDetails> WhitelistApps
        {
            get { return _whiteListApps; }
            set { this.SetProperty(ref _whiteListApps, value); }
        }

        public SplitTunnelingAppDetails SelectedWhitelistedApp
        {
            get { return _selectedWhitelistedApp; }
            set { this.SetProperty(ref _selectedWhitelistedApp, value); }
        }

        public SplitTunnelingAppDetails SelectedBlacklistedApp
        {
            get { return _selectedBlacklistedApp; }
            set { this.SetProperty(ref _selectedBlacklistedApp, value); }
        }

        public SplitTunnelingSettings SplitTunnelingSettings
        {
            get { return _splitTunnelingSettings; }
            set
            {
                Log.Debug($"Changing split tunnel settings while active = {IsActive}");
                // A new mode is refused only while the screen is active and settings are locked,
                // in which case the old value is kept and no change is raised. Loads made while
                // not active, as in activation, always go through.
                if (IsActive && !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }
                _splitTunnelingSettings = value;
                // The two warning properties depend on the mode, so they are raised here as well
                // as the mode itself.
                NotifyOfPropertyChange(nameof(SplitTunnelingSettings));
                NotifyOfPropertyChange(nameof(ShowBlackListedAppsWarning));
                NotifyOfPropertyChange(nameof(ShowWhiteListedAppsWarning));
            }
        }

        /// <summary>
        /// True when at least one list item has IsSelected set, and false for a null list.
        /// OnSelectionChanged and DeselectAllApps raise the change so the remove button follows the
        /// selection.
        /// </summary>
        public bool CanRemoveBlacklistedApp => BlacklistApps?.Any(bla => bla.IsSelected) == true;

        public bool CanRemoveWhitelistedApp => WhitelistApps?.Any(wla => wla.IsSelected) == true;

        public bool HasAnyBlacklistedApps => BlacklistApps != null && BlacklistApps.Any();

        public bool HasAnyWhitelistedApps => WhitelistApps != null && WhitelistApps.Any();

        /// <summary>
        /// Shown when Lightway turbo is on, the mode is vpn and the feature is enabled; Save turns
        /// turbo off in that same mode.
        /// </summary>
        public bool ShowWhiteListedAppsWarning => _preferences.EnableLightwayTurbo && SplitTunnelingSettings == SplitTunnelingSettings.vpn && _featureProvider.HasFeature(Features.SplitTunneling);

        public bool ShowBlackListedAppsWarning => _preferences.EnableLightwayTurbo && SplitTunnelingSettings == SplitTunnelingSettings.internet && _featureProvider.HasFeature(Features.SplitTunneling);

        /// <summary>
        /// Removes only the single item bound to SelectedWhitelistedApp or SelectedBlacklistedApp.
        /// If that is null or not in the list, ObservableCollection.Remove returns false and the
        /// list stays the same.
        /// </summary>
        public void RemoveApplication(bool isWhiteListed)            
        {
            if (!_optionsOperations.CanUpdateSettings()){ return; }
            if (isWhiteListed)
            {
                if (WhitelistApps == null) return;
                WhitelistApps.Remove(SelectedWhitelistedApp);
            }
            else
            {
                if (BlacklistApps == null) return;
                BlacklistApps.Remove(SelectedBlacklistedApp);
            }
            // Clears the selection flags and raises the Can/Has properties so the buttons match
            // the new list contents.
            DeselectAllApps();
        }

        public void AddApplication()
        {
            if (!_optionsOperations.CanUpdateSettings()){ return; }
            // Gives the picker a fresh collection built from the scanned apps, so changes the
            // picker makes to its list do not reach the shared _apps collection.
            _viewModel.AppsList = new ObservableCollection<SplitTunnelingAppDetails>(_apps.ToList());
            _viewModel.SplitTunnelingSettings = SplitTunnelingSettings;
            _viewModel.WhitelistedApps = WhitelistApps.Select(whiteListedApp => whiteListedApp.AppInfo).ToList();
            _viewModel.BlacklistedApps = BlacklistApps.Select(blackListedApp => blackListedApp.AppInfo).ToList();

            // When the picker asks to close while opening, no dialog is shown, but the code below
            // still copies back whatever selections the picker already holds.
            if (!_viewModel.ShouldCloseWhileOpening())
            {
                _windowManager.ShowDialog(_viewModel);
            }
            
            // A null result leaves that list as it is; a non-null result replaces the whole list,
            // including an empty one.
            if(_viewModel.SelectedWhiteListApps != null)
            {
                WhitelistApps = new ObservableCollection<SplitTunnelingAppDetails>(_viewModel.SelectedWhiteListApps);
            }
            if(_viewModel.SelectedBlackListApps != null)
            {
                BlacklistApps = new ObservableCollection<SplitTunnelingAppDetails>(_viewModel.SelectedBlackListApps);
            }
            DeselectAllApps();
  
        }

        public void Save()
        {
            // The browser helpers run before each list is turned into a SortedSet, so the stored
            // sets and the on-screen lists both include the extra paths they add.
            Preferences.SplitTunneling.Mode = SplitTunnelingSettings;
            WhitelistApps = ManageMicrosoftEdgeForApps(WhitelistApps);
            WhitelistApps = ManageInternetExplorerForApps(WhitelistApps);
            WhitelistApps = ManageOperaForApps(WhitelistApps);
            // The SortedSet keeps only one of any entries its comparer treats as equal.
            Preferences.SplitTunneling.WhitelistedApps = new SortedSet<SplitTunnelingApplicationInfo>(WhitelistApps.Select(u => u.AppInfo));
            BlacklistApps = ManageMicrosoftEdgeForApps(BlacklistApps);
            BlacklistApps = ManageInternetExplorerForApps(BlacklistApps);
            BlacklistApps = ManageOperaForApps(BlacklistApps);
            Preferences.SplitTunneling.BlacklistedApps = new SortedSet<SplitTunnelingApplicationInfo>(BlacklistApps.Select(u => u.AppInfo));
            // Manual apps are collected from both lists after expansion. Entries the helpers add
            // are not marked manual, so they are not included.
            Preferences.SplitTunneling.ManualApps = GetManualApps();
            // Turbo is switched off when the saved mode is internet or vpn, the same modes in
            // which the two warnings appear.
            if (Preferences.EnableLightwayTurbo && 
                Preferences.SplitTunneling.Mode.IsOneOf(SplitTunnelingSettings.internet, SplitTunnelingSettings.vpn))
            {
                Preferences.EnableLightwayTurbo = false;
            }
            this.TryClose(true);
        }

        public void Cancel()
        {
            // The picker is cancelled first so its state is reset even when Preferences is missing
            // and the method returns early without closing.
            _viewModel.Cancel();

            if (Preferences == null || Preferences.SplitTunneling == null)
            {
                return;
            }

            // The lists are rebuilt from Preferences, dropping any unsaved adds or removes made in
            // the dialog.
            WhitelistApps = Preferences.SplitTunneling.WhitelistedApps != null
                ? new ObservableCollection<SplitTunnelingAppDetails>(Preferences.SplitTunneling.WhitelistedApps.ToAppDetails())
                : new ObservableCollection<SplitTunnelingAppDetails>();

            BlacklistApps = Preferences.SplitTunneling.BlacklistedApps != null
                ? new ObservableCollection<SplitTunnelingAppDetails>(Preferences.SplitTunneling.BlacklistedApps.ToList().ToAppDetails())
                : new ObservableCollection<SplitTunnelingAppDetails>();
            this.TryClose(false);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Runs before base.OnActivateAsync, so in Caliburn.Micro IsActive is still false here
            // and the setter's lock check is skipped.
            SplitTunnelingSettings = Preferences.SplitTunneling.Mode;
            if (Preferences.SplitTunneling.BlacklistedApps != null)
            {
                var lst = Preferences.SplitTunneling.BlacklistedApps.ToAppDetails().ToList();
                // Undoes the expansions Save performs, so an entry Save added does not appear as a
                // second row. The same three steps run for the whitelist below.
                lst = RemoveDuplicateEdgeIfItIsInSystem(lst);
                lst = RemoveDuplicateInternetExplorerIfItIsInSystem(lst);
                lst = RemoveDuplicateOperaIfItIsInSystem(lst);
                BlacklistApps = new ObservableCollection<SplitTunnelingAppDetails>(lst);
                // Seeds the picker with the loaded list so a picker that closes without showing
                // still returns the stored apps.
                _viewModel.SelectedBlackListApps = BlacklistApps.ToList();
            }
            else
            {
                BlacklistApps = new ObservableCollection<SplitTunnelingAppDetails>();
            }
            if (Preferences.SplitTunneling.WhitelistedApps != null)
            {
                var lst = Preferences.SplitTunneling.WhitelistedApps.ToList().ToAppDetails().ToList();
                lst = RemoveDuplicateEdgeIfItIsInSystem(lst);
                lst = RemoveDuplicateInternetExplorerIfItIsInSystem(lst);
                lst = RemoveDuplicateOperaIfItIsInSystem(lst);
                WhitelistApps = new ObservableCollection<SplitTunnelingAppDetails>(lst);
                _viewModel.SelectedWhiteListApps = WhitelistApps.ToList();
            }
            else
            {
                WhitelistApps = new ObservableCollection<SplitTunnelingAppDetails>();
            }

            if (Preferences.SplitTunneling.ManualApps != null)
            {
                foreach (var manualApp in Preferences.SplitTunneling.ManualApps.ToList().ToAppDetails(true))
                {
                    // Paths are normalised with Path.GetFullPath and then compared with
                    // case-sensitive inequality, so C:\A\..\B\x.exe matches C:\B\x.exe but a
                    // difference only in letter case does not. A manual app is added only when no
                    // scanned entry matches.
                    if (_apps.All(u => Path.GetFullPath(u.AppInfo.Path) != Path.GetFullPath(manualApp.AppInfo.Path)))
                    {
                        _apps.Add(manualApp);
                    }
                }
            }

            DeselectAllApps();
            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Sets IsSelected to false on the existing item objects, then wraps them in a new
        /// collection. Assigning that collection replaces the list object the view is bound to.
        /// </summary>
        private void DeselectAllApps()
        {
            if (HasAnyWhitelistedApps)
            {
                WhitelistApps = new ObservableCollection<SplitTunnelingAppDetails>(WhitelistApps.Select(wla =>
                {
                    wla.IsSelected = false;
                    return wla;
                }).ToList());
            }

            if (HasAnyBlacklistedApps)
            {
                BlacklistApps = new ObservableCollection<SplitTunnelingAppDetails>(BlacklistApps.Select(bla =>
                {
                    bla.IsSelected = false;
                    return bla;
                }).ToList());
            }

            // Raised even when both lists are empty, so the buttons also update after the last
            // item is removed.
            NotifyOfPropertyChange(() => CanRemoveBlacklistedApp);
            NotifyOfPropertyChange(() => CanRemoveWhitelistedApp);
            NotifyOfPropertyChange(() => HasAnyBlacklistedApps);
            NotifyOfPropertyChange(() => HasAnyWhitelistedApps);
        }

        public void OnSelectionChanged()
        {
            NotifyOfPropertyChange(() => CanRemoveBlacklistedApp);
            NotifyOfPropertyChange(() => CanRemoveWhitelistedApp);
        }

        /// <summary>
        /// Builds new info objects holding only Name and Path, taking manual entries from the
        /// whitelist first and then the blacklist.
        /// </summary>
        private SortedSet<SplitTunnelingApplicationInfo> GetManualApps()
        {
            var manualApps = new SortedSet<SplitTunnelingApplicationInfo>();
            foreach (var manualAppDetail in WhitelistApps.Where(whiteListedApp => whiteListedApp.IsManual)
                                            .Concat(BlacklistApps.Where(blackListedApp => blackListedApp.IsManual)))
            {
                manualApps.Add(new SplitTunnelingApplicationInfo
                {
                    Name = manualAppDetail.AppInfo.Name,
                    Path = manualAppDetail.AppInfo.Path
                });
            }
            return manualApps;
        }

        /// <summary>
        /// When a "Microsoft Edge" entry exists, removes the entry whose path is
        /// MicrosoftEdgeCP.exe in that entry's directory. For example, with Edge at
        /// C:\X\MicrosoftEdge.exe, the entry C:\X\MicrosoftEdgeCP.exe is dropped. The path match
        /// ignores case, and only the first Edge entry's directory is checked.
        /// </summary>
        private List<SplitTunnelingAppDetails> RemoveDuplicateEdgeIfItIsInSystem(List<SplitTunnelingAppDetails> lst)
        {
            SplitTunnelingAppDetails edge = lst.FirstOrDefault(u => u.AppInfo.Name == "Microsoft Edge");
            if (edge != null)
            {
                string edgeDirectory = Path.GetDirectoryName(edge.AppInfo.Path);
                if (lst.Any(u => u.AppInfo.Path.Equals(edgeDirectory + "\\MicrosoftEdgeCP.exe", StringComparison.OrdinalIgnoreCase)))
                {
                    var edgeInternalApp = lst.SingleOrDefault(u => u.AppInfo.Path.Equals(edgeDirectory + "\\MicrosoftEdgeCP.exe", StringComparison.OrdinalIgnoreCase));
                    lst.Remove(edgeInternalApp);
                }
            }
            return lst;
        }

        private List<SplitTunnelingAppDetails> RemoveDuplicateInternetExplorerIfItIsInSystem(List<SplitTunnelingAppDetails> lst)
        {
            // The second condition is needed because the x86 folder path usually contains the
            // 64-bit one, as C:\Program Files (x86) contains C:\Program Files. Without it, an x86
            // entry would count as the 64-bit one.
            var archException = lst.FirstOrDefault(u => u.AppInfo.Name == "Internet Explorer" && u.AppInfo.Path.ContainsIgnoreCase(_environmentService.ProgramFilesFolderPath) && !u.AppInfo.Path.ContainsIgnoreCase(_environmentService.ProgramFilesX86FolderPath));
            if (archException != null)
            {
                var iePath = lst.FirstOrDefault(u => u.AppInfo.Name == "Internet Explorer" && u.AppInfo.Path.ContainsIgnoreCase(_environmentService.ProgramFilesX86FolderPath));
                // When no x86 entry exists, iePath is null and List.Remove(null) changes nothing.
                lst.Remove(iePath);
            }
            return lst;
        }

        private List<SplitTunnelingAppDetails> RemoveDuplicateOperaIfItIsInSystem(List<SplitTunnelingAppDetails> lst)
        {
            // Collapses every "Opera Internet Browser" entry into a single new copy of the first
            // one, added at the end. For example, [Opera A, Chrome, Opera B] becomes [Chrome,
            // Opera A copy].
            SplitTunnelingAppDetails opera = lst.FirstOrDefault(app => app.AppInfo.Name == "Opera Internet Browser");
            if (opera != null)
            {
                var operaApp = new SplitTunnelingAppDetails
                {
                    IsManual = opera.IsManual,
                    IsSelected = opera.IsSelected,
                    AppInfo = new SplitTunnelingApplicationInfo
                    {
                        Name = opera.AppInfo.Name,
                        Path = opera.AppInfo.Path
                    }
                };

                lst.RemoveAll(app => app.AppInfo.Name == "Opera Internet Browser");
                lst.Add(operaApp);
            }
            return lst;
        }

        private ObservableCollection<SplitTunnelingAppDetails> ManageOperaForApps(ObservableCollection<SplitTunnelingAppDetails> lstOfAppDetails)
        {
            // Only an Opera entry whose path contains "Launcher.exe" is expanded, and the match is
            // case-sensitive. Without one, the list is returned unchanged.
            SplitTunnelingAppDetails operaLauncher = lstOfAppDetails.FirstOrDefault(u => u.AppInfo.Name == "Opera Internet Browser" && u.AppInfo.Path.Contains("Launcher.exe"));
            if (operaLauncher == null)
            {
                return lstOfAppDetails;
            }
            var browserDirectoryName = Path.GetDirectoryName(operaLauncher.AppInfo.Path);
            // The launcher entry is replaced by every opera.exe found under its directory, so the
            // saved list holds browser executables rather than the launcher.
            lstOfAppDetails.Remove(operaLauncher);
            lstOfAppDetails = AddOperaBrowser(browserDirectoryName, lstOfAppDetails);
            return lstOfAppDetails;
        }

        private ObservableCollection<SplitTunnelingAppDetails> AddOperaBrowser(string browserDirectoryName, ObservableCollection<SplitTunnelingAppDetails> lstOfAppDetails)
        {
            // Searches all subfolders, so one launcher can yield several entries, for example one
            // per installed version folder. None of them are marked manual.
            var allFiles = Directory.GetFiles(browserDirectoryName, "opera.exe", SearchOption.AllDirectories);
            foreach (var filePath in allFiles)
            {
                var fullPath = Path.GetFullPath(filePath);
                var descriptiveName = filePath.GetDescriptiveName();
                lstOfAppDetails.Add(new SplitTunnelingAppDetails
                {
                    AppInfo = new SplitTunnelingApplicationInfo
                    {
                        Path = fullPath,
                        Name = descriptiveName
                    }
                });
            }
            return lstOfAppDetails;
        }

        /// <summary>
        /// Adds an entry at the path GetMicrosoftEdgeFilePath returns when a "Microsoft Edge" entry
        /// exists but no entry already has that path, comparing case-insensitively.
        /// </summary>
        private ObservableCollection<SplitTunnelingAppDetails> ManageMicrosoftEdgeForApps(ObservableCollection<SplitTunnelingAppDetails> lstOfAppDetails)
        {
            var microsoftEdge = lstOfAppDetails.FirstOrDefault(u => u.AppInfo.Name == "Microsoft Edge");
            if (microsoftEdge != null)
            {
                var edgePath = _platformServices.GetMicrosoftEdgeFilePath();
                // If edge exists, but does not have the correct path we add it here.
                if (!lstOfAppDetails.Any(u => u.AppInfo.Path.Equals(edgePath, StringComparison.OrdinalIgnoreCase)))
                {
                    var appArchException = new SplitTunnelingApplicationInfo
                    {
                        Name = "Microsoft Edge",
                        Path = edgePath
                    };
                    var appDtlsArchException = new SplitTunnelingAppDetails { AppInfo = appArchException };
                    lstOfAppDetails.Add(appDtlsArchException);
                }
            }
            return lstOfAppDetails;
        }

        /// <summary>
        /// Adds the 32-bit iexplore.exe next to an existing Internet Explorer entry. This happens
        /// only on a 64-bit OS, only when that file exists under Program Files (x86), and only when
        /// no entry already has that path, ignoring case.
        /// </summary>
        private ObservableCollection<SplitTunnelingAppDetails> ManageInternetExplorerForApps(ObservableCollection<SplitTunnelingAppDetails> lstOfAppDetails)
        {
            var internetExplorer = lstOfAppDetails.FirstOrDefault(u => u.AppInfo.Name == "Internet Explorer");
            if (internetExplorer == null)
            {
                return lstOfAppDetails;
            }

            bool is64BitOs = Environment.Is64BitOperatingSystem;
            if (!is64BitOs)
            {
                return lstOfAppDetails;
            }

            // Reads the folder from Environment directly, while
            // RemoveDuplicateInternetExplorerIfItIsInSystem uses _environmentService for the same
            // kind of folder.
            string programFilesx86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            string iePath = programFilesx86 + "\\Internet Explorer\\iexplore.exe";
            if (!File.Exists(iePath))
            {
                return lstOfAppDetails;
            }

            // is this already added
            if (lstOfAppDetails.Any(u => u.AppInfo.Path.Equals(iePath, StringComparison.OrdinalIgnoreCase)))
            {
                return lstOfAppDetails;
            }

            var appArchException = new SplitTunnelingApplicationInfo
            {
                Name = "Internet Explorer",
                Path = iePath
            };                  

            var appDtlsArchException = new SplitTunnelingAppDetails { AppInfo = appArchException };
            lstOfAppDetails.Add(appDtlsArchException);

            return lstOfAppDetails;
        }
    }
}
