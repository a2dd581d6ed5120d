/*
 * Lets the user choose executables for the split-tunneling list of the current mode:
 * BlacklistedApps in internet mode, WhitelistedApps in vpn mode. Before the window opens, the
 * caller sets the mode and the lists, and ShouldCloseWhileOpening removes rows already on the
 * active list. If no rows remain, it opens a file dialog straight away. Save merges the active
 * list with the ticked rows into SelectedBlackListApps or SelectedWhiteListApps and closes with
 * true. Cancel drops every previous selection that is still shown as a row and closes with false.
 * TryAddNewApplication appends a browsed .exe unless it lies under the client's own folder or is
 * already listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using IO = System.IO;

namespace BrabeZa.Client.Windows.X3
{
    public class SplitTunnelingAppsPickerViewModel : DetectActiveWindowScreen, ISplitTunnelingAppsPickerViewModel
    {
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Parent folder of the directory holding the running assembly, used to reject picks of the
        /// client's own executables.
        /// </summary>
        private readonly string _executingAssemblyPath;
        private ObservableCollection<SplitTunnelingAppDetails> _appsList;
        private bool _selectAll;

        public SplitTunnelingSettings SplitTunnelingSettings { get; set; }

        public string TitleText { get; set; }

        public string WindowTitle { get; private set; }

        public IList<SplitTunnelingApplicationInfo> BlacklistedApps { get; set; }

        public IList<SplitTunnelingApplicationInfo> WhitelistedApps { get; set; }

        public List<SplitTunnelingAppDetails> SelectedBlackListApps { get; set; }

        public List<SplitTunnelingAppDetails> SelectedWhiteListApps { get; set; }

        public ObservableCollection<SplitTunnelingAppDetails> AppsList
        {
            get
            {
                return _appsList;
            }

            set
            {
                this.SetProperty(ref _appsList, value);
            }
        }

        /// <summary>
        /// Writing this pushes the value onto every row's IsSelected. Reading it does not reflect
        /// rows ticked or unticked one by one.
        /// </summary>
        public bool SelectAll 
        {
            get => _selectAll;
            set
            {
                this.SetProperty(ref _selectAll, value);
                foreach (var app in AppsList)
                {
                    app.IsSelected = value;
                }
            }
        }

        public SplitTunnelingAppsPickerViewModel(
            IDialogService dialogService,
            IWindowIdleDetector windowIdleDetector) : base(windowIdleDetector)
        {
            // Goes one level up from the assembly folder. For example, C:\X\bin\app.dll gives
            // C:\X\bin, then C:\X, so anything under C:\X is excluded.
            _executingAssemblyPath = IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _executingAssemblyPath = new IO.DirectoryInfo(_executingAssemblyPath).Parent.FullName;

            _dialogService = dialogService;
            WindowTitle = LanguageHelper.ReadKey("options.split_tunneling_apps_picker_window.title");
            AppsList = new ObservableCollection<SplitTunnelingAppDetails>();
        }

        public bool ShouldCloseWhileOpening()
        {
            // Resetting SelectAll also unticks every row already in AppsList.
            SelectAll = false;
            // Any mode other than internet gets the "only allow" wording.
            TitleText = SplitTunnelingSettings == SplitTunnelingSettings.internet
                ? LanguageHelper.ReadKey("options.split_tunneling_apps_picker_do_not_allow_apps.text")
                : LanguageHelper.ReadKey("options.split_tunneling_apps_picker_only_allow_apps.text");

            RemoveAppInfoFromAppDetailsList(
                SplitTunnelingSettings == SplitTunnelingSettings.internet ? BlacklistedApps : WhitelistedApps);

            // Returns true only when no rows remain and the immediate file dialog produced no
            // usable app, so the window has nothing to show.
            if (!AppsList.Any() &&
                !TryAddNewApplication())
            {
                return true;
            }
            return false;
        }

        public void Cancel()
        {
            // Each list is pruned only in its own mode. An entry is dropped when its AppInfo
            // equals that of any row still in AppsList.
            if (SelectedBlackListApps != null && SplitTunnelingSettings == SplitTunnelingSettings.internet)
            {
                SelectedBlackListApps.RemoveAll(bla => this.AppsList.Any(app => bla.AppInfo.Equals(app.AppInfo)));
            }

            if (SelectedWhiteListApps != null && SplitTunnelingSettings == SplitTunnelingSettings.vpn)
            {
                SelectedWhiteListApps.RemoveAll(wla => this.AppsList.Any(app => wla.AppInfo.Equals(app.AppInfo)));
            }
            SelectAll = false;
            this.TryClose(false);
        }

        public void Save()
        {
            // Modes other than internet and vpn store nothing but still close with true.
            switch (SplitTunnelingSettings)
            {
                case SplitTunnelingSettings.internet:
                    SelectedBlackListApps = CollectApps(BlacklistedApps);
                    break;
                case SplitTunnelingSettings.vpn:
                    SelectedWhiteListApps = CollectApps(WhitelistedApps);
                    break;
            }
            SelectAll = false;
            this.TryClose(true);
        }

        public bool TryAddNewApplication()
        {
            // The dialog starts in Program Files and filters to .exe files.
            string selectedFileName = _dialogService.ShowOpenFileDialog(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                LanguageHelper.ReadKey("options.split_tunneling_apps_picker_select_app.button_label"),
                "Applications|*.exe");

            // A null or blank result means the dialog was dismissed.
            if (string.IsNullOrWhiteSpace(selectedFileName))
            {
                return false;
            }

            string selectedApplicationPath = IO.Path.GetDirectoryName(selectedFileName);
            // Rejects a folder that contains the client root as a case-insensitive substring, for
            // example C:\X\tools under root C:\X. Also rejects a file whose full path already
            // matches a row.
            if (selectedApplicationPath.ToLower().Contains(_executingAssemblyPath.ToLower()) ||
                selectedApplicationPath.Equals(_executingAssemblyPath, StringComparison.OrdinalIgnoreCase) ||
                AppsList.Any(u => IO.Path.GetFullPath(u.AppInfo.Path) == IO.Path.GetFullPath(selectedFileName)))
            {
                return false;
            }

            // Manual rows start ticked and keep the normalized full path, so later GetFullPath
            // comparisons match.
            SplitTunnelingAppDetails app = new SplitTunnelingAppDetails
            {
                AppInfo = new SplitTunnelingApplicationInfo { Path = IO.Path.GetFullPath(selectedFileName) },
                IsSelected = true,
                IsManual = true
            };
            // The display name is derived from the stored path by GetDescriptiveName.
            app.AppInfo.Name = app.AppInfo.Path.GetDescriptiveName();
            AppsList.Add(app);
            return true;
        }

        /// <summary>
        /// Removes each row whose normalized path matches an entry of the given list. The match is
        /// exact string equality after GetFullPath, so paths that differ only in letter case do not
        /// match. A null or empty list leaves AppsList unchanged.
        /// </summary>
        private void RemoveAppInfoFromAppDetailsList(IEnumerable<SplitTunnelingApplicationInfo> appInfo)
        {
            if (appInfo == null || !appInfo.Any())
            {
                return;
            }

            foreach (SplitTunnelingApplicationInfo item in appInfo)
            {
                if (AppsList.Any(u => IO.Path.GetFullPath(u.AppInfo.Path) == IO.Path.GetFullPath(item.Path)))
                {
                    AppsList.Remove(AppsList.FirstOrDefault(u =>
                        IO.Path.GetFullPath(u.AppInfo.Path) == IO.Path.GetFullPath(item.Path)));
                }
            }

            // These two browsers are also matched by display name, so their rows go even when the
            // stored paths differ. If no row has the name, Remove receives null and nothing is
            // removed.
            if (appInfo.Any(u => u.Name == "Internet Explorer"))
            {
                AppsList.Remove(AppsList.FirstOrDefault(u => u.AppInfo.Name == "Internet Explorer"));
            }

            if (appInfo.Any(u => u.Name == "Opera Internet Browser"))
            {
                AppsList.Remove(AppsList.FirstOrDefault(u => u.AppInfo.Name == "Opera Internet Browser"));
            }
        }

        /// <summary>
        /// Builds the saved list. Entries already on the active list come first, rebuilt as ticked
        /// rows with normalized paths, followed by every ticked row in AppsList.
        /// </summary>
        private List<SplitTunnelingAppDetails> CollectApps(IEnumerable<SplitTunnelingApplicationInfo> appInfos)
        {
            // SortedSet orders entries by the element type's own comparison. An item that compares
            // equal to one already added is skipped, so the copy from the existing list wins.
            var apps = new SortedSet<SplitTunnelingAppDetails>();
            if (appInfos != null)
            {
                foreach (SplitTunnelingApplicationInfo appInfo in appInfos)
                {
                    apps.Add(new SplitTunnelingAppDetails
                    {
                        AppInfo = new SplitTunnelingApplicationInfo { Name = appInfo.Name, Path = IO.Path.GetFullPath(appInfo.Path) },
                        IsSelected = true
                    });
                }
            }

            foreach (SplitTunnelingAppDetails item in AppsList)
            {
                if (item.IsSelected)
                {
                    apps.Add(item);
                }
            }

            return apps.ToList();
        }
    }
}
