/*
 * Mirrors the application's connection status on the Windows taskbar button through
 * ITaskbarManager, setting both the overlay status and the progress state. The constructor
 * subscribes to StatusChanges on the dispatcher scheduler. HandleAsync stores a status and calls
 * SetTaskBarIconState, which looks that status up in _taskbarStates and falls back to fixed states
 * for unlisted ones.
 */
using Common.Logging;
using BrabeZa.Client.Windows.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Shell;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;


namespace BrabeZa.Client.Windows.Managers
{
    public class TaskbarIconManager
    {
        private readonly ITaskbarManager _taskbarManager;
        private ApplicationStatus _status;

        /// <summary>
        /// Each entry pairs the overlay (Item1) with the progress state (Item2). Connecting,
        /// Activating and Reconnecting all show the Connecting1 overlay with indeterminate
        /// progress, while Loading and NotConnected clear both.
        /// </summary>
        private Dictionary<ApplicationStatus, System.Tuple<TaskbarIconOverlayStatus, TaskbarItemProgressState>> _taskbarStates
            = new Dictionary<ApplicationStatus, System.Tuple<TaskbarIconOverlayStatus, TaskbarItemProgressState>>()
                  {
                      { ApplicationStatus.Loading, System.Tuple.Create(TaskbarIconOverlayStatus.Empty, TaskbarItemProgressState.None)},
                      { ApplicationStatus.NotConnected, System.Tuple.Create(TaskbarIconOverlayStatus.Empty, TaskbarItemProgressState.None)},
                      { ApplicationStatus.Connected, System.Tuple.Create(TaskbarIconOverlayStatus.Connected, TaskbarItemProgressState.None)},
                      { ApplicationStatus.Connecting, System.Tuple.Create(TaskbarIconOverlayStatus.Connecting1, TaskbarItemProgressState.Indeterminate)},
                      { ApplicationStatus.Activating, System.Tuple.Create(TaskbarIconOverlayStatus.Connecting1, TaskbarItemProgressState.Indeterminate)},
                      { ApplicationStatus.Reconnecting, System.Tuple.Create(TaskbarIconOverlayStatus.Connecting1, TaskbarItemProgressState.Indeterminate)}
                  };

        public TaskbarIconManager(IApplicationCoreService vpnService0, ISyncContext syncContext, ITaskbarManager taskbarManager)
        {
            _taskbarManager = taskbarManager;
            // ObserveOn moves each status change onto the dispatcher before Handle runs, so the
            // taskbar is touched from the UI thread.
            vpnService0.StatusChanges.ObserveOn(syncContext.DispatcherScheduler).Subscribe(Handle);
        }

        public async System.Threading.Tasks.Task HandleAsync(VpnStatusEvent message, System.Threading.CancellationToken cancellationToken)
        {
            _status = message.Status;
            SetTaskBarIconState();
        }

        protected void SetTaskBarIconState()
        {
            // A status with no entry yields the default KeyValuePair, whose Value is null, and
            // that selects the fallback branches below.
            var tuple =
                _taskbarStates.Where(p => p.Key == _status).FirstOrDefault();

            if (tuple.Value != null)
            {
                _taskbarManager.TaskBarProgressState = tuple.Value.Item2;
                _taskbarManager.IconOverlayStatus = tuple.Value.Item1;
            }
            else if (_status.IsOneOf(ApplicationStatus.ConnectionError, ApplicationStatus.Reconnecting))
            {
                // ConnectionError has no table entry, so it arrives here and shows the Error
                // overlay with the Error progress state; any other unlisted status clears both.
                _taskbarManager.TaskBarProgressState = TaskbarItemProgressState.Error;
                _taskbarManager.IconOverlayStatus = TaskbarIconOverlayStatus.Error;
            }
            else
            {
                _taskbarManager.TaskBarProgressState = TaskbarItemProgressState.None;
                _taskbarManager.IconOverlayStatus = TaskbarIconOverlayStatus.Empty;
            }
        }
    }


}
