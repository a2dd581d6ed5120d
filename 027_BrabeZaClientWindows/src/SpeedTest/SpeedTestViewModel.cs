/*
 * Starts the engine's speed test and turns the engine's status stream into the window's entry list
 * and overall progress. RunTest resets all per-run state, starts the engine test and announces
 * progress 0. Each status then reaches OnSpeedTestStatus on the dispatcher. A per-location status
 * creates or updates that location's entry and recomputes the overall progress. The finished
 * status closes any open entries and clears the running and stopping flags. CancelTest only asks
 * the engine to stop; the window returns to idle only when the engine's finished status arrives. A
 * cancel can come from the stop control, from closing the window, or from a
 * SpeedTestCancelRequestedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Platform.Browsers;
using Location = BrabeZa.Client.Engine.Services.Location;

namespace BrabeZa.Client.Windows.SpeedTest
{
    /// <summary>
    /// The speed-test window: runs the engine's test over the chosen group of locations, shows one
    /// entry per tested location as the engine reports progress, passes the overall progress to the
    /// main screen (SpeedTestProgressEvent), and saves the results as text.
    /// </summary>
    public class SpeedTestViewModel : DetectActiveWindowScreen, ISpeedTestViewModel, IHandle<SpeedTestCancelRequestedEvent>
    {
        private readonly ILocationsService _locationsService;
        private readonly IEventAggregator _events;
        private readonly IDialogService _dialogService;
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        private string _messageText;
        private bool _isSpeedTestRunning;
        /// <summary>
        /// True from a cancel request until the engine reports that the run has finished. It stops
        /// CancelTest from calling StopSpeedTest again, and it disables the start/stop control in
        /// the meantime.
        /// </summary>
        private bool _isStoppingTest;
        private double _commonProgress;
        /// <summary>
        /// Null before the first run and during a run. It is set when the finished status arrives
        /// and is used as the results' timestamp when saving.
        /// </summary>
        private DateTime? _finishTime;
        private ISpeedTestEntryViewModel _currentEntry;
        /// <summary>
        /// Becomes true on the first latency report of a run and is reset only by RunTest.
        /// </summary>
        private bool _isLatencyTestStarted;

        public SpeedTestViewModel(ILocationsService locationsService, IEventAggregator events, IDialogService dialogService,
            IUserWebBrowser browser, ISettingsService settingsService, ISyncContext syncContext, IWindowIdleDetector windowIdleDetector)
            : base(windowIdleDetector)
        {
            _locationsService = locationsService;
            _events = events;
            _dialogService = dialogService;
            _browser = browser;
            _settingsService = settingsService;

            // Subscribed in the constructor, so cancel requests reach this view model even when no
            // test is running. CancelTest's guard turns such requests into no-ops.
            events.SubscribeOnUIThread(this);
            // ObserveOn moves each status onto the dispatcher. That lets OnSpeedTestStatus change
            // Entries and the bound properties, which belong to the UI thread.
            locationsService.SpeedTestStatuses
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(OnSpeedTestStatus);
        }

        public string WindowTitle => LanguageHelper.ReadKey("speed_test.window_title");

        public string MessageText
        {
            get => _messageText;
            private set => Set(ref _messageText, value);
        }

        /// <summary>
        /// Read by OnClose. When false, closing the window does not call CancelTest, so the running
        /// test is left alone.
        /// </summary>
        public bool CancelSpeedTesingWhenClosing { get; set; } = true;

        public bool IsSpeedTestRunning
        {
            get => _isSpeedTestRunning;
            private set
            {
                Set(ref _isSpeedTestRunning, value);
                // CanSave depends on this flag, so the Save control is refreshed each time the
                // flag changes.
                NotifyOfPropertyChange(nameof(CanSave));
            }
        }

        public bool IsStoppingTest
        {
            get => _isStoppingTest;
            private set
            {
                Set(ref _isStoppingTest, value);
                // StartStopIsEnabled is derived from this flag and has to be re-announced whenever
                // the flag changes.
                NotifyOfPropertyChange(nameof(StartStopIsEnabled));
            }
        }

        public double CommonProgress
        {
            get => _commonProgress;
            private set => Set(ref _commonProgress, value);
        }

        public string FinishDateMessageText => _finishTime.HasValue
            ? string.Format(LanguageHelper.ReadKey("speed_test.finished_at"), _finishTime.Value.ToString("g"))
            : string.Empty;

        /// <summary>
        /// The finish text stays hidden while a run is in progress, even when a finish time from
        /// the previous run exists.
        /// </summary>
        public bool FinishMessageTextVisible => _finishTime.HasValue && !IsSpeedTestRunning;

        public List<Location> LocationGroups => _locationsService.RootLocations;

        public Location SelectedLocationGroup { get; set; }

        /// <summary>
        /// Windows 7 reports version 6.1.
        /// </summary>
        public bool IsWindows7 => Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1;

        public bool StartStopIsEnabled => !IsStoppingTest;

        /// <summary>
        /// Saving needs no run in progress and at least one finished entry. If every entry was
        /// canceled, there is nothing to save.
        /// </summary>
        public bool CanSave => !IsSpeedTestRunning && Entries.Any(e => e.State == SpeedTestState.Finished);

        public ObservableCollection<ISpeedTestEntryViewModel> Entries { get; } = new ObservableCollection<ISpeedTestEntryViewModel>();

        public ISpeedTestEntryViewModel CurrentEntry
        {
            get => _currentEntry;
            private set => Set(ref _currentEntry, value);
        }

        public bool IsLatencyTestStarted
        {
            get => _isLatencyTestStarted;
            private set => Set(ref _isLatencyTestStarted, value);
        }

        public SortColumnType SortColumn { get; private set; } = SortColumnType.SpeedIndex;

        public bool IsAscending { get; private set; }

        public void RunTest()
        {
            // Old entries, the finish time and the progress are cleared before the engine starts.
            // That way statuses from the new run never update entries left from the previous one.
            Entries.Clear();
            CurrentEntry = null;
            IsLatencyTestStarted = false;
            CommonProgress = 0;
            _finishTime = null;
            MessageText = LanguageHelper.ReadKey("speed_test.running");
            IsSpeedTestRunning = true;
            // Raised after IsSpeedTestRunning becomes true, so the finish text is hidden as soon
            // as the run starts.
            NotifyOfPropertyChange(nameof(FinishMessageTextVisible));

            // With no group selected, a null Id is passed through to the engine unchanged.
            _locationsService.RunSpeedTest(SelectedLocationGroup?.Id);
            _events.PublishOnUIThread(new SpeedTestProgressEvent(0, true));
        }

        public void CancelTest()
        {
            // Ignored when no test is running or a stop is already pending. This is what makes
            // repeated close and cancel requests harmless.
            if (!IsSpeedTestRunning || IsStoppingTest)
                return;

            IsStoppingTest = true;
            // Only requests the stop. IsStoppingTest and IsSpeedTestRunning are cleared later,
            // when the SpeedTestFinished status comes back.
            _locationsService.StopSpeedTest();
        }

        public void SaveResults()
        {
            var path = _dialogService.ShowSaveFileDialog("Text files (*.txt)|*.txt", "SpeedTest.txt");
            // The dialog returns null or empty when the user cancels it, and then nothing is
            // written.
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                // If no finish time is set, the current time stands in as the timestamp.
                File.WriteAllText(path, SpeedTestFormatUtils.FormatSpeedTestResults(
                    Entries, _finishTime ?? DateTime.Now, _settingsService.CurrentVersion, Environment.OSVersion.VersionString));
                ShowSaveSuccessMessage(path);
            }
            catch (IOException)
            {
                ShowSaveFailedMessage();
            }
            catch (UnauthorizedAccessException)
            {
                ShowSaveFailedMessage();
            }
        }

        public void ShowSaveSuccessMessage(string path)
        {
            _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                WindowTitleText = WindowTitle,
                MessageText = string.Format(LanguageHelper.ReadKey("speed_test.save_success"), path)
            });
        }

        public void ShowSaveFailedMessage()
        {
            _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                WindowTitleText = WindowTitle,
                MessageText = LanguageHelper.ReadKey("speed_test.save_failed")
            });
        }

        public void ConnectToSelectedLocation()
        {
            CurrentEntry?.ConnectTo();
        }

        public void ToggleFavorite(SpeedTestEntryViewModel favItem)
        {
            favItem.IsFavorite = !favItem.IsFavorite;
        }

        public void LearnMore()
        {
            _browser.OpenUrl(u => u.SpeedtestLearnMore);
        }

        public void OnWindowActivated()
        {
            foreach (var entry in Entries)
            {
                // Each entry re-reads its favourite state, so changes made while this window was
                // not active show up when it is activated again.
                entry.SyncFavoriteStatus();
            }
        }

        public void OnClose(CancelEventArgs eventArgs)
        {
            if (CancelSpeedTesingWhenClosing)
            {
                CancelTest();
            }
        }

        public Task HandleAsync(SpeedTestCancelRequestedEvent message, CancellationToken cancellationToken)
        {
            CancelTest();
            return Task.CompletedTask;
        }

        private void OnSpeedTestStatus(SpeedTestStatus status)
        {
            switch (status)
            {
                case SpeedTestLocationProgress progress:
                    // The entry is created on the first report for a location, so the list grows
                    // in the order the engine tests locations.
                    var entry = GetOrAddEntry(progress.Location);
                    if (progress.IsTestFinished)
                        entry.HandleFinish(progress);
                    else
                        entry.HandleProgress(progress);

                    CurrentEntry = entry;
                    // The |= keeps the flag true once any latency report has arrived, even when
                    // later reports are download ones.
                    IsLatencyTestStarted |= progress.Type == SpeedTestType.Latency;
                    UpdateCommonProgress();
                    break;

                case SpeedTestFinished finished:
                    // Every entry not yet Finished is closed, either as canceled on a canceled run
                    // or as finished otherwise, so no entry is left mid-measurement.
                    foreach (var unfinished in Entries.Where(e => e.State != SpeedTestState.Finished))
                    {
                        if (finished.Canceled) unfinished.Cancel(); else unfinished.Finish();
                    }

                    _finishTime = DateTime.Now;
                    MessageText = LanguageHelper.ReadKey(finished.Canceled ? "speed_test.canceled" : "speed_test.finished");
                    IsStoppingTest = false;
                    IsSpeedTestRunning = false;
                    // Forced to 1 even when the entries' own progress is lower, for example after
                    // a cancel.
                    CommonProgress = 1;
                    NotifyOfPropertyChange(nameof(FinishDateMessageText));
                    NotifyOfPropertyChange(nameof(FinishMessageTextVisible));
                    // Publishes 100 with false, which ends the progress that RunTest began by
                    // publishing 0 with true.
                    _events.PublishOnUIThread(new SpeedTestProgressEvent(100, false));
                    break;
            }
        }

        private ISpeedTestEntryViewModel GetOrAddEntry(Location location)
        {
            // Entries are matched by location Id, so repeated reports for the same location update
            // one entry rather than adding another.
            var entry = Entries.FirstOrDefault(e => e.Id == location.Id);
            if (entry == null)
            {
                entry = new SpeedTestEntryViewModel(location, _locationsService, _events);
                // Initialized before being added, so the UI never shows an entry that has not been
                // set up.
                entry.Initialize();
                Entries.Add(entry);
            }
            return entry;
        }

        /// <summary>
        /// Each location counts half for its latency and half for its download measurement.
        /// </summary>
        private void UpdateCommonProgress()
        {
            // Average throws InvalidOperationException on an empty sequence, so the method returns
            // early when there are no entries.
            if (Entries.Count == 0)
                return;

            // Example: with entries at latency 1 and download 0.5, and at latency 0.5 and download
            // 0, the two entries give 0.75 and 0.25. Their average is 0.5, which is published as
            // 50. The int cast truncates, so 0.999 is published as 99.
            CommonProgress = Entries.Average(e => (e.LatencySpeedProgress + e.DownloadSpeedProgress) / 2);
            _events.PublishOnUIThread(new SpeedTestProgressEvent((int)(CommonProgress * 100), true));
        }
    }
}
