/*
 * Drives the password-manager bump: while the shared manager reports the feature enabled, it reads
 * the stored bump parameter, decides when that bump may show and exposes IsActive, which is true
 * only while the bump is Active. Close feeds a subject that the current bump's one-shot closed
 * stream turns into a rotation, saving ShownTimes plus one and the current time through the
 * parameter service. The first bump waits for three successful connections while the app is
 * foreground, the second and third wait configured delays after the previous show, and a count of
 * three ends the bumps.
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
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
	public class PwmBumpManager : IPwmBumpManager
	{
		private static readonly ILog Log = LogManager.GetLogger<PwmBumpManager>();

		/// <summary>
		/// Close signal with no payload; it is not replayed, so a Close while no bump is current
		/// has no effect.
		/// </summary>
		private readonly ISubject<Unit> _bumpClosed = new Subject<Unit>();
		private readonly IPwmSharedNotificationManager _pwmSharedNotificationManager;
		private readonly IPwmNotificationOpener _pwmNotificationOpener;
		private readonly IParameterService _parameterService;
		private readonly IAppUIService _appUIService;
		private readonly ISettingsService _settingsService;
		private readonly ISyncContext _syncContext;

		public PwmBumpManager(
			IPwmSharedNotificationManager pwmSharedNotificationManager,
			IPwmNotificationOpener pwmNotificationOpener,
			IParameterService parameterService,
			IAppUIService appUIService,
			ISettingsService settingsService,
			ISyncContext syncContext)
		{
			_pwmSharedNotificationManager = pwmSharedNotificationManager ?? throw new ArgumentNullException(nameof(pwmSharedNotificationManager));
			_pwmNotificationOpener = pwmNotificationOpener ?? throw new ArgumentNullException(nameof(pwmNotificationOpener));
			_parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
			_appUIService = appUIService ?? throw new ArgumentNullException(nameof(appUIService));
			_settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
			_syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));

			IsActive = Bind();
		}

		public IObservable<bool> IsActive { get; }

		public Task GetPasswordManager()
		{
			return _pwmNotificationOpener.GetPasswordManager();
		}

		/// <summary>
		/// Only the first Close after a bump becomes current causes a rotation, because each bump's
		/// closed stream takes one signal.
		/// </summary>
		public void Close()
		{
			Log.Info("Closing bump");
			_bumpClosed.OnNext(Unit.Default);
		}

		private IObservable<bool> Bind()
		{
			var currentBump = _pwmSharedNotificationManager
				.IsEnabled
				.SwitchTo(GetCurrentBumpObservable);

			// State and closed streams both derive from currentBump, so each new current bump
			// restarts its timing and rearms a fresh one-shot closed signal.
			var currentBumpState = currentBump
				.SwitchTo(GetBumpStateObservable);

			var currentBumpClosed = currentBump
				.SwitchTo(GetBumpClosedObservable);

			// Logging
			currentBump.Subscribe(x =>
			{
				Log.Info(x != null
					? $"Current bump: {x}"
					: "No current bump");
			});

			currentBumpState.Subscribe(x =>
			{
				Log.Info(x != null
					? $"Bump state changed to {x.State}"
					: "No bump state");
			});

			// Bump rotation
			currentBumpClosed
				.ObserveOn(_syncContext.DefaultScheduler)
				.Subscribe(bump =>
				{
					Log.Info("Switching to the next bump");
					// SwitchToNextBump returns at its first await, so the save finishes later and
					// its errors only reach the log.
					SwitchToNextBump(bump);
				});

			// A null state (feature disabled or no bump) and Pending both map to false;
			// DistinctUntilChanged drops repeats of the same value.
			return currentBumpState
				.Select(x => x?.State == NotificationState.Active)
				.DistinctUntilChanged();
		}

		private IObservable<NotificationData> GetCurrentBumpObservable(bool isPwmEnabled)
		{
			if (!isPwmEnabled)
			{
				return Observable.Return((NotificationData)null);
			}

			return _parameterService
				.ObserveParameter(x => x.UiPasswordManagerBump)
				.Select(bump =>
				{
					// ShownTimes 0, 1 and 2 pass; 3 or more means all three bumps were dismissed,
					// and null keeps IsActive false.
					if (bump.ShownTimes >= 3)
					{
						// User has dismissed the bump too many times
						return null;
					}

					return bump;
				});
		}

		private IObservable<NotificationStateData> GetBumpStateObservable(NotificationData bump)
		{
			if (bump is null)
			{
				return Observable.Return((NotificationStateData)null);
			}

			IObservable<NotificationState> stateObservable;
			// GetCurrentBumpObservable turns counts of 3 or more into null, so only 0 to 2 arrive
			// here; the default case rejects anything else.
			switch (bump.ShownTimes)
			{
				case 0:
					stateObservable = GetFirstBumpStateObservable();
					break;

				case 1:
					stateObservable = GetSubsequentBumpStateObservable(bump);
					break;

				case 2:
					stateObservable = GetSubsequentBumpStateObservable(bump);
					break;

				default:
					throw new ArgumentException($"Unexpected ShownTimes {bump.ShownTimes}", nameof(bump));
			}

			return stateObservable.Select(x => new NotificationStateData(bump, x));
		}

		private IObservable<NotificationState> GetFirstBumpStateObservable()
		{
			// Pending until a SuccessfullyConnectCount value of at least 3 arrives while the app
			// is foreground: counts 1 and 2 emit false, TakeWhile ends at the first true, and the
			// appended true yields Active. Foreground is checked only when the count emits.
			return _settingsService
				.ObserveProperty(x => x.SuccessfullyConnectCount)
				.Select(connectCount => connectCount >= 3 && _appUIService.IsForeground)
				.TakeWhile(canShow => !canShow)
				.Concat(Observable.Return(true))
				.Select(x => x ? NotificationState.Active : NotificationState.Pending)
				.DistinctUntilChanged();
		}

		private IObservable<NotificationState> GetSubsequentBumpStateObservable(NotificationData bump)
		{
			var delay = bump.ShownTimes switch
			{
				1 => _settingsService.Timings.PwmNotification.Bump2,
				2 => _settingsService.Timings.PwmNotification.Bump3,
				_ => throw new ArgumentException($"Unexpected ShownTimes {bump.ShownTimes}", nameof(bump))
			};
			// Example: LastShown 10:00 UTC with a one-day Bump2 gives a show time of 10:00 the
			// next day.
			var showAtTimestamp = bump.LastShown.ToDateTime() + delay;

			// A show time already passed activates at once instead of arming a timer.
			if (showAtTimestamp <= _syncContext.UtcNow)
			{
				return Observable.Return(NotificationState.Active);
			}

			return Observable
				.Timer(showAtTimestamp, _syncContext.TimerScheduler)
				.Select(_ => NotificationState.Active)
				.StartWith(NotificationState.Pending);
		}

		/// <summary>
		/// A null bump yields an empty stream that ignores Close; otherwise the first Close is
		/// mapped to this bump and the stream completes.
		/// </summary>
		private IObservable<NotificationData> GetBumpClosedObservable(NotificationData bump)
		{
			return bump is null
				? Observable.Empty<NotificationData>()
				: _bumpClosed.Select(_ => bump).Take(1);
		}

		/// <summary>
		/// Every exception is caught and logged; after a failed save the closed stream has already
		/// used its one signal, so later Close calls do not retry for this bump.
		/// </summary>
		private async void SwitchToNextBump(NotificationData bumpData)
		{
			try
			{
				var newBumpData = new NotificationData
				{
					ShownTimes = bumpData.ShownTimes + 1,
					LastShown = _syncContext.UtcNow.ToTimestamp()
				};

				Log.Info($"Saving bump parameter: {newBumpData}");

				await _parameterService.SetParametersAsync(new Parameter
				{
					UiPasswordManagerBump = newBumpData
				});
			}
			catch (Exception ex)
			{
				Log.Error("Failed to save bump parameter", ex);
			}
		}
	}
}
