/*
 * Drives a single password-manager toast: while the shared manager reports the feature enabled, a
 * stored toast with ShownTimes 0 becomes current, turns Active after a configured delay counted
 * from the shared manager's LastActivated time, and IsActive reports that. SwitchToNext signals
 * the current toast's one-shot closed stream, which saves ShownTimes 1 and the current time
 * through the parameter service. Any nonzero count makes the current toast null, so after that
 * save no toast is current and IsActive stays false.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
	public class PwmToastManager : IPwmToastManager
	{
		private static readonly ILog Log = LogManager.GetLogger<PwmToastManager>();

		/// <summary>
		/// Signal raised by SwitchToNext; it is not replayed, so a call while no toast is current
		/// has no effect.
		/// </summary>
		private readonly ISubject<Unit> _nextToast = new Subject<Unit>();

		private readonly IPwmSharedNotificationManager _pwmSharedNotificationManager;
		private readonly IPwmNotificationOpener _pwmNotificationOpener;
		private readonly IParameterService _parameterService;
		private readonly ISettingsService _settingsService;
		private readonly ISyncContext _syncContext;

		public PwmToastManager(
			IPwmSharedNotificationManager pwmSharedNotificationManager,
			IPwmNotificationOpener pwmNotificationOpener,
			IParameterService parameterService,
			ISettingsService settingsService,
			ISyncContext syncContext)
		{
			_pwmSharedNotificationManager = pwmSharedNotificationManager ?? throw new ArgumentNullException(nameof(pwmSharedNotificationManager));
			_pwmNotificationOpener = pwmNotificationOpener ?? throw new ArgumentNullException(nameof(pwmNotificationOpener));
			_parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
			_settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
			_syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));

			IsActive = Bind();
		}

		public IObservable<bool> IsActive { get; }

		public Task GetPasswordManager()
		{
			return _pwmNotificationOpener.GetPasswordManager();
		}

		public void SwitchToNext()
		{
			Log.Info("Switching to the next toast");
			_nextToast.OnNext(Unit.Default);
		}

		private IObservable<bool> Bind()
		{
			var currentToast = _pwmSharedNotificationManager
				.IsEnabled
				.SwitchTo(GetCurrentToastObservable);

			// Both streams derive from currentToast, so each new current toast restarts its timing
			// and rearms a fresh one-shot closed signal.
			var currentToastState = currentToast
				.SwitchTo(GetToastStateObservable);

			var currentToastClosed = currentToast
				.SwitchTo(GetToastClosedObservable);

			// Logging
			currentToast.Subscribe(x =>
			{
				Log.Info(x != null
					? $"Current toast: {x}"
					: "No current toast");
			});

			currentToastState.Subscribe(x =>
			{
				Log.Info(x != null
					? $"Toast state changed to {x.State}"
					: "No toast state");
			});

			// Toast rotation
			currentToastClosed
				.ObserveOn(_syncContext.DefaultScheduler)
				.Subscribe(toast =>
				{
					Log.Info("Switching to the next toast");
					// SwitchToNextToast returns at its first await, so the save finishes later and
					// its errors only reach the log.
					SwitchToNextToast(toast);
				});

			// Null state and Pending both map to false; DistinctUntilChanged drops repeated
			// values.
			return currentToastState
				.Select(x => x?.State == NotificationState.Active)
				.DistinctUntilChanged();
		}

		private IObservable<NotificationData> GetCurrentToastObservable(bool isPwmEnabled)
		{
			if (!isPwmEnabled)
			{
				return Observable.Return((NotificationData)null);
			}

			return _parameterService
				.ObserveParameter(x => x.UiPasswordManagerToast)
				.Select(toast =>
				{
					// Any count other than 0 means the toast was already shown once, and null
					// keeps IsActive false.
					if (toast.ShownTimes != 0)
					{
						// The toast is not for the 1st time
						return null;
					}

					return toast;
				});
		}

		private IObservable<NotificationStateData> GetToastStateObservable(NotificationData toast)
		{
			if (toast is null)
			{
				return Observable.Return((NotificationStateData)null);
			}

			DateTime showAtTimestamp;
			if (toast.ShownTimes == 0)
			{
				// Without LastActivated the delay counts from when this stream is built: a
				// one-hour Toast delay built at 09:00 shows at 10:00; with LastActivated at 08:00
				// it shows at 09:00, or at once if that has passed.
				showAtTimestamp = (_pwmSharedNotificationManager.LastActivated ?? _syncContext.UtcNow)
					+ _settingsService.Timings.PwmNotification.Toast;
			}
			else
			{
				// GetCurrentToastObservable passes only ShownTimes 0, so this throws only for
				// other input.
				throw new ArgumentException($"Unexpected ShownTimes {toast.ShownTimes}", nameof(toast));
			}

			IObservable<NotificationState> notificationStateObservable;
			if (showAtTimestamp <= _syncContext.UtcNow)
			{
				notificationStateObservable = Observable.Return(NotificationState.Active);
			}
			else
			{
				// Emits Pending immediately and Active when the timer scheduler reaches the
				// absolute show time.
				notificationStateObservable = Observable
					.Timer(showAtTimestamp, _syncContext.TimerScheduler)
					.Select(_ => NotificationState.Active)
					.StartWith(NotificationState.Pending);
			}

			return notificationStateObservable.Select(x => new NotificationStateData(toast, x));
		}

		private IObservable<NotificationData> GetToastClosedObservable(NotificationData toast)
		{
			// A null toast yields an empty stream that ignores SwitchToNext; otherwise the first
			// signal is mapped to this toast and the stream completes.
			return toast is null
				? Observable.Empty<NotificationData>()
				: _nextToast.Select(_ => toast).Take(1);
		}

		/// <summary>
		/// Every exception is caught and logged; after a failed save the closed stream has already
		/// used its one signal, so later calls do not retry for this toast.
		/// </summary>
		private async void SwitchToNextToast(NotificationData toastData)
		{
			try
			{
				var newToastData = new NotificationData
				{
					ShownTimes = toastData.ShownTimes + 1,
					LastShown = _syncContext.UtcNow.ToTimestamp()
				};

				Log.Info($"Saving toast parameter: {newToastData}");

				await _parameterService.SetParametersAsync(new Parameter
				{
					UiPasswordManagerToast = newToastData
				});
			}
			catch (Exception ex)
			{
				Log.Error("Failed to save toast parameter", ex);
			}
		}
	}
}
