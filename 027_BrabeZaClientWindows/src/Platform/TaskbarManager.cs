/*
 * Turns the application's status stream into a taskbar overlay state and holds the bindable tray
 * tooltip, context menu, default icon command and jump list. The constructor maps each status
 * change to a sequence of overlay values: a two-frame blink while connecting, a single value
 * otherwise. Repeated values are dropped and the rest are applied on the dispatcher scheduler, so
 * IconOverlayStatus change notifications are raised there.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Platform
{
    public partial class TaskbarManager : NotifyPropertyChangedBase, ITaskbarManager
	{
		private static readonly ILog Log = LogManager.GetLogger<TaskbarManager>();
		/// <summary>
		/// Half of a blink cycle: the overlay changes frame once per period.
		/// </summary>
		private static readonly TimeSpan BlinkPeriod = TimeSpan.FromMilliseconds(800);

		private TaskbarIconOverlayStatus _overlayStatus;
		private string _systrayIconTooltip;
		private ContextMenu _contextMenu;
		private ICommand _defaultNotificationIconCommand;

		// The connecting states: the overlay blinks while the tunnel is being set up or set up again.
		private static bool IsConnecting(ApplicationStatus status) => status == ApplicationStatus.Connecting || status == ApplicationStatus.Reconnecting;

		public TaskbarManager(IApplicationCoreService coreService, ISyncContext syncContext)
		{
			_systrayIconTooltip = string.Empty;

			Jumplist = new JumlplistHelper();

			// Two Connected statuses in a row produce one assignment, because DistinctUntilChanged
			// drops the repeat.
			coreService.StatusChanges.SwitchTo(x =>
				{
					if (IsConnecting(x.Status))
					{
						// Connecting1 shows at once, then Interval's counter alternates the
						// frames: 0 at 800 ms gives Connecting2, 1 at 1600 ms gives Connecting1,
						// and so on.
						return Observable.Interval(BlinkPeriod, syncContext.TimerScheduler)
							.Select(num => num % 2 == 0
								? TaskbarIconOverlayStatus.Connecting2
								: TaskbarIconOverlayStatus.Connecting1)
							.StartWith(TaskbarIconOverlayStatus.Connecting1);
					}

					switch (x.Status)
					{
						case ApplicationStatus.Connected:
						{
							return Observable.Return(TaskbarIconOverlayStatus.Connected);
						}
						// These statuses share the error overlay, and any status not named here
						// shows no overlay.
						case ApplicationStatus.InternalError:
						case ApplicationStatus.NotActivated:
						case ApplicationStatus.Unknown:
							return Observable.Return(TaskbarIconOverlayStatus.Error);

						default:
						{
							return Observable.Return(TaskbarIconOverlayStatus.Empty);
						}
					}
				}).DistinctUntilChanged()

				.ObserveOn(syncContext.DispatcherScheduler)
				.Subscribe(x => IconOverlayStatus = x);
		}

		public TaskbarIconOverlayStatus IconOverlayStatus
		{
			get { return _overlayStatus; }
			set { SetProperty(ref _overlayStatus, value); }
		}

		public string SystrayIconTooltip
		{
			get { return _systrayIconTooltip; }
			set { SetProperty(ref _systrayIconTooltip, value); }
		}

		public void HandleJumpCommand(string command)
		{
			try
			{
				// Errors from the jump list are logged with the command and swallowed, so a bad
				// command does not propagate to the caller.
				Log.Debug(h => h("HandleJumpCommand: {0}", command));
				Jumplist.HandleJumpCommand(command);
			}
			catch (Exception ex)
			{
				Log.Error(h => h("HandleJumpCommand: Error handling command {0}", command), ex);
			}
		}

		public JumlplistHelper Jumplist { get; private set; }

		public ContextMenu ContextMenu
		{
			get { return _contextMenu; }
			set { SetProperty(ref _contextMenu, value); }
		}

		public ICommand DefaultNotificationIconCommand
		{
			get { return _defaultNotificationIconCommand; }
			set { SetProperty(ref _defaultNotificationIconCommand, value); }
		}
	}
}
