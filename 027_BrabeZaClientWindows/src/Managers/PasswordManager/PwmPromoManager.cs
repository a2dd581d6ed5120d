/*
 * Drives a password manager promo that can be shown up to three times. When the shared manager
 * reports PWM notifications enabled, the promo record stored as a parameter is turned into start
 * and end times, and then into a Pending, Active or Expired state stream; IsActive exposes whether
 * that state is Active. When the promo expires or Close is called, the shown count is incremented
 * and the show time is saved back to the same parameter that the chain reads.
 */
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Proteus.Adapter;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    public class PwmPromoManager : IPwmPromoManager
    {
        private static readonly ILog Log = LogManager.GetLogger<PwmPromoManager>();

        private readonly IPwmSharedNotificationManager _pwmSharedNotificationManager;
        private readonly IPwmNotificationOpener _pwmNotificationOpener;
        private readonly IParameterService _parameterService;
        private readonly ISettingsService _settingsService;
        private readonly ISyncContext _syncContext;
        /// <summary>
        /// Close pushes into this subject, which is merged with expiry to decide when the current
        /// promo is finished.
        /// </summary>
        private readonly ISubject<Unit> _promoClosed = new Subject<Unit>();

        public PwmPromoManager(
            IPwmSharedNotificationManager pwmSharedNotificationManager,
            IPwmNotificationOpener pwmNotificationOpener,
            IParameterService parameterService,
            ISettingsService settingsService,
            ISyncContext syncContext)
        {
            _pwmSharedNotificationManager = pwmSharedNotificationManager;
            _pwmNotificationOpener = pwmNotificationOpener;
            _parameterService = parameterService;
            _settingsService = settingsService;
            _syncContext = syncContext;
            // IsActive is assigned once here; Bind also sets up the logging and saving
            // subscriptions.
            IsActive = Bind();
        }

        public IObservable<bool> IsActive { get; }

        public Task GetPasswordManager()
        {
            return _pwmNotificationOpener.GetPasswordManager();
        }

        public void Close()
        {
            Log.Info("Closing promo");
            _promoClosed.OnNext(Unit.Default);
        }

        private IObservable<bool> Bind()
        {
            // Each value from IsEnabled is mapped through SwitchTo to the current promo; the
            // result is null when PWM is off or the promo has already been shown three times.
            var promoDataObs = _pwmSharedNotificationManager.IsEnabled
                .SwitchTo(GetCurrentPromoObservable);

            var promoTimesObs = promoDataObs
                .Select(GetPromoTimes);

            var promoStateObs = promoTimesObs
                .SwitchTo(GetPromoStateObservable);

            // Built for each promo value, so a close or an expiry yields that promo record, which
            // is then saved as the next showing.
            var promoClosedObs = promoDataObs
                .SwitchTo(
                    x => GetPromoClosedObservable(x, promoStateObs));

            promoDataObs.Subscribe(x =>
                Log.Info(x != null ? $"Current promo: {x}" : "No current promo"));
            promoTimesObs.Subscribe(x =>
                Log.Info(x != null ? $"Current promo times: ({x.Start}) - ({x.End})" : "No promo times"));
            promoStateObs.Subscribe(x =>
                Log.Info(x != null ? $"Promo state changed to {x.State}" : "No promo state"));

            // Saving is moved onto the default scheduler of the sync context before
            // SwitchToNextPromo runs.
            promoClosedObs
                .ObserveOn(_syncContext.DefaultScheduler)
                .Subscribe(promo =>
                {
                    Log.Info("Switching to the next promo");
                    SwitchToNextPromo(promo);
                });

            // DistinctUntilChanged drops repeats, so subscribers see only transitions; a null
            // state counts as not active.
            return promoStateObs
                .Select(x => x?.State == NotificationState.Active)
                .DistinctUntilChanged();
        }

        private IObservable<NotificationData> GetCurrentPromoObservable(bool isPwmEnabled)
        {
            if (!isPwmEnabled)
            {
                return Observable.Return<NotificationData>(null);
            }

            return _parameterService
                .ObserveParameter(x => x.UiPasswordManagerPromo)
                .Select(bump =>
                {
                    // treat promo as dismissed if shown too many times
                    // in case it failed to dismiss before
                    if (bump.ShownTimes >= 3)
                    {
                        return null;
                    }
                    return bump;
                });
        }

        private NotificationTimes GetPromoTimes(NotificationData promo)
        {
            // No promo means no times, which later becomes a null state and an inactive promo.
            if (promo == null)
            {
                return null;
            }

            // Roughly when password was activated, or now if not activated yet
            var activatedAt = _pwmSharedNotificationManager.LastActivated ?? _syncContext.UtcNow;

            // The first showing counts from activation and later ones from the last showing; for
            // example, with ShownTimes 1, LastShown at 10:00 and a Promo2 of two hours, the promo
            // starts at 12:00 and ends PromoDuration later.
            var startTime = promo.ShownTimes switch
            {
                0 => activatedAt + _settingsService.Timings.PwmNotification.Promo1,
                1 => promo.LastShown.ToDateTime() + _settingsService.Timings.PwmNotification.Promo2,
                2 => promo.LastShown.ToDateTime() + _settingsService.Timings.PwmNotification.Promo3,
                _ => throw new ArgumentException(
                    $"Unexpected ShownTimes {promo.ShownTimes}",
                    nameof(promo)),
            };

            var endTime = startTime + _settingsService.Timings.PwmNotification.PromoDuration;

            return new NotificationTimes(promo, startTime, endTime);
        }

        private IObservable<NotificationStateData> GetPromoStateObservable(NotificationTimes promoTimes)
        {
            if (promoTimes == null)
            {
                return Observable.Return<NotificationStateData>(null);
            }

            // A Timer given a DateTime fires once at that absolute time on the timer scheduler;
            // these timers are subscribed only when they are concatenated below.
            var activateObs = Observable
                .Timer(promoTimes.Start, _syncContext.TimerScheduler)
                .Select(_ => NotificationState.Active);

            var expireObs = Observable
                .Timer(promoTimes.End, _syncContext.TimerScheduler)
                .Select(_ => NotificationState.Expired);

            var now = _syncContext.UtcNow;
            var startTime = promoTimes.Start;
            var endTime = promoTimes.End;

            IObservable<NotificationState> promoStateObservable;

            // Concat subscribes to each timer only after the previous part completes. For example,
            // with start 12:00 and end 13:00: at 11:00 the stream emits Pending, then Active at
            // 12:00 and Expired at 13:00; at 12:30 it emits Active, then Expired at 13:00; at
            // 13:30 it emits only Expired.
            if (now < startTime)
            {
                promoStateObservable = Observable
                    .Return(NotificationState.Pending)
                    .Concat(activateObs)
                    .Concat(expireObs);
            }
            else if (now >= startTime && now < endTime)
            {
                promoStateObservable = Observable
                    .Return(NotificationState.Active)
                    .Concat(expireObs);
            }
            else
            {
                promoStateObservable = Observable.Return(NotificationState.Expired);
            }

            return promoStateObservable
                .Select(state => new NotificationStateData(promoTimes.Notification, state));
        }

        private IObservable<NotificationData> GetPromoClosedObservable(NotificationData promo,
            IObservable<NotificationStateData> promoState)
        {
            if (promo == null)
            {
                return Observable.Empty<NotificationData>();
            }

            // Null states are skipped by the null-conditional check, so only a real expiry counts.
            var expiredObs = promoState
                .Where(x => x?.State == NotificationState.Expired)
                .Select(_ => Unit.Default);

            // Take(1) ends the stream after the first close or expiry, so one promo record
            // advances the count at most once.
            return _promoClosed
                .Merge(expiredObs)
                .Select(_ => promo)
                .Take(1);
        }

        /// <summary>
        /// The method is async void, so the try/catch is what keeps a failed save from escaping; a
        /// failure is logged and the count is not advanced.
        /// </summary>
        private async void SwitchToNextPromo(NotificationData promoData)
        {
            try
            {
                // Only ShownTimes and LastShown are set: the count goes up by one and LastShown is
                // the current UTC time, which GetPromoTimes uses for the next start.
                var nextPromo = new NotificationData
                {
                    ShownTimes = promoData.ShownTimes + 1,
                    LastShown = _syncContext.UtcNow.ToTimestamp()
                };

                Log.Info($"Saving promo parameter: {nextPromo}");

                await _parameterService.SetParametersAsync(new Parameter
                {
                    UiPasswordManagerPromo = nextPromo
                });
            }
            catch (Exception exception)
            {
                Log.Error("Failed to save promo parameter", exception);
            }
        }

        /// <summary>
        /// Pairs a promo record with its computed start and end times for the state stream.
        /// </summary>
        private class NotificationTimes
        {
            public NotificationTimes(NotificationData data, DateTime start, DateTime end)
            {
                Notification = data;
                Start = start;
                End = end;
            }

            public NotificationData Notification { get; }
            public DateTime Start { get; }
            public DateTime End { get; }

            public override string ToString()
            {
                return $"{{ Data = {Notification}, StartTime = {Start}, EndTime = {End} }}";
            }
        }
    }
}
