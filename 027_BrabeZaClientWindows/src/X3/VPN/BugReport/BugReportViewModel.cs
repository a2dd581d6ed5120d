/*
 * Gathers logs for a bug report and then opens a dialog that points the user at the collected
 * file. ReportBug does its work on a background thread. With logging enabled it writes a
 * diagnostics log, collects disk logs and, on success, shows the send-mail dialog. With logging
 * disabled it instead asks for the set-logging screen. The _requestedShowingSetLogging flag ties
 * that request to a subscription made in the constructor, which calls ReportBug again once the
 * set-logging screen deactivates with logging now on. IsCollectingLogInProgress blocks overlapping
 * runs and is reset on the UI thread.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.UIEvents;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Logging;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Processes;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    public class BugReportViewModel : Conductor<IScreen>.Collection.AllActive, IBugReportViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<BugReportViewModel>();

        private readonly ISettingsService _settingsService;
        private readonly IProcessService _processService;
        private readonly ILoggingService _loggingService;
        private readonly IDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUpdateService _updateService;
        private readonly Common.Shared.IO.IDiskIOService _diskIOService;
        private readonly ISetLoggingViewModel _setLoggingViewModel;
        private readonly ISendBugReportMailViewModel _sendBugReportMailViewModel;
        private readonly ILogCollectorService _logCollectorService;

        /// <summary>
        /// Set by ReportBug when logging is off and the set-logging screen has been requested. The
        /// constructor's subscription reads and clears it, so only a screen opened from here leads
        /// to a retry.
        /// </summary>
        private bool _requestedShowingSetLogging;

        public bool RequestedShowingSetLogging
        {
            get { return _requestedShowingSetLogging; }
            set { _requestedShowingSetLogging = value; }
        }

        public BugReportViewModel(
            ISettingsService settingsService,
            IProcessService processService,
            ISyncContext syncContext,
            ILoggingService loggingService,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            IUpdateService updateService,
            Common.Shared.IO.IDiskIOService diskIOService,
            ISetLoggingViewModel setLoggingViewModel,
            ISendBugReportMailViewModel sendBugReportMailViewModel, ILogCollectorService logCollectorService)
        {
            _settingsService = settingsService ?? throw new NullReferenceException(nameof(settingsService));
            _processService = processService ?? throw new NullReferenceException(nameof(processService));
            _loggingService = loggingService ?? throw new NullReferenceException(nameof(loggingService));
            _dialogService = dialogService ?? throw new NullReferenceException(nameof(dialogService));
            _eventAggregator = eventAggregator ?? throw new NullReferenceException(nameof(eventAggregator));
            _updateService = updateService ?? throw new NullReferenceException(nameof(updateService));
            _diskIOService = diskIOService ?? throw new NullReferenceException(nameof(diskIOService));
            _setLoggingViewModel = setLoggingViewModel ?? throw new NullReferenceException(nameof(setLoggingViewModel));
            _sendBugReportMailViewModel = sendBugReportMailViewModel ?? throw new NullReferenceException(nameof(sendBugReportMailViewModel));
            _logCollectorService = logCollectorService ?? throw new NullReferenceException(nameof(logCollectorService));

            // The Where reads the flag at each IsActive change, so changes are ignored unless
            // ReportBug requested the screen, and handling runs on the dispatcher. When the screen
            // goes inactive the flag is cleared. ReportBug is retried only if the user turned
            // logging on; otherwise nothing more happens.
            _setLoggingViewModel.ObserveProperty(x => x.IsActive)
                .Where((x) => _requestedShowingSetLogging)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe((isSetLoggingActive) =>
                {
                    if (!isSetLoggingActive)
                    {
                        _requestedShowingSetLogging = false;
                        if (_loggingService.IsLoggingEnabled)
                        {
                            Log.Debug("RequestedShowingSetLogging and IsLoggingEnabled is true");

                            ReportBug();
                        }
                    }
                });
        }

        private bool _isCollectingLogInProgress;

        /// <summary>
        /// Bound by the view and raises change notification. ReportBug also uses it to refuse to
        /// start a second collection while one is running.
        /// </summary>
        public bool IsCollectingLogInProgress
        {
            get { return _isCollectingLogInProgress; }
            set { this.SetProperty(ref _isCollectingLogInProgress, value); }
        }

        /// <summary>
        /// Returns at once if a collection is already running. The flag is set on the calling
        /// thread before the background work starts, and both the normal path and the catch clear
        /// it again on the UI thread.
        /// </summary>
        public async Task ReportBug()
        {
            if (IsCollectingLogInProgress)
            {
                return;
            }

            Log.Debug("Entering ReportBug");
            IsCollectingLogInProgress = true;

            bool isSuccess = false;
            // Runs on the thread pool so that the waits below do not block the UI.
            await Task.Run(async () =>
            {
                try
                {
                    if (_loggingService.IsLoggingEnabled)
                    {
                        Log.Debug("Persisting diagnostic logs on disk");
                        // The diagnostics go to Diagnostics.log in the cache area. The code waits
                        // a fixed 2000 ms and then up to another 6000 ms, so at worst about 8
                        // seconds pass before disk logs are gathered. A timeout is only logged,
                        // and collection continues.
                        DiskLocation diagnosticDiskLocation = new DiskLocation(DiskArea.Cache, "Diagnostics.log");
                        var diagnosticTask = _logCollectorService.WriteDiagnosticsLogAsync(diagnosticDiskLocation);

                        await Task.Delay(2000);
                        if (!diagnosticTask.Wait(6000))
                        {
                            Log.Error("Timed out getting log for diagnostics.");
                        }

                        Log.Debug("Calling GetDiskLogsAsync");
                        // Its result alone decides whether the mail dialog appears.
                        isSuccess = await _logCollectorService.GetDiskLogsAsync(_updateService.FileVersion);
                        Log.Debug($"LogCollector result is {isSuccess}");
                    }
                    else
                    {
                        // With logging off, isSuccess stays false, so no dialog is shown. The flag
                        // is set before publishing so the subscription sees it when the
                        // set-logging screen later closes.
                        Log.Debug("ShowingSetLoggingHasBeenRequested");
                        _requestedShowingSetLogging = true;
                        _eventAggregator.PublishOnUIThread(new ShowingSetLoggingHasBeenRequested());
                    }

                    Execute.OnUIThread(() => {
                        Log.Debug("Setting IsCollectingLogInProgress to false");
                        IsCollectingLogInProgress = false;
                    });

                    if (isSuccess)
                    {
                        Execute.OnUIThread(() => {
                            Log.Debug("Showing success dialog");
                            _dialogService.ShowGenericDialog<ISendBugReportMailViewModel>(_sendBugReportMailViewModel);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // The progress flag is still cleared. The wrapped exception is then rethrown
                    // from a queued UI-thread action, so it surfaces on the dispatcher and does
                    // not stay inside the background task.
                    Execute.OnUIThread(() => {
                        Log.Debug("Setting IsCollectingLogInProgress to false");
                        IsCollectingLogInProgress = false;
                    });
                    Execute.BeginOnUIThread(() =>
                    {
                        throw new Exception("ReportBug has an exception", ex);
                    });
                }
            });
        }
    }
}
