/*
 * Decides whether PWM notifications are enabled and tracks when the password manager was last
 * activated. IsEnabled combines a subscription check with a parameter flag, and LastActivated is
 * updated from a parameter for consumers such as the promo timing.
 */
using Common.Logging;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
    public class PwmSharedNotificationManager : IPwmSharedNotificationManager
    {
        private static readonly ILog Log = LogManager.GetLogger<PwmSharedNotificationManager>();

        private readonly ISubscriptionService _subscriptionService;
        private readonly IParameterService _parameterService;

        public PwmSharedNotificationManager(
            ISubscriptionService subscriptionService,
            IParameterService parameterService)
        {
            _subscriptionService = subscriptionService;
            _parameterService = parameterService;
            IsEnabled = BindIsEnabled();
            // Each new LastActivated parameter value overwrites the property, which stays null
            // until the first value arrives.
            _parameterService.ObserveParameter(x => x.LastActivated)
                .Subscribe(x => LastActivated = x.ToDateTime());
        }

        public IObservable<bool> IsEnabled { get; }

        public DateTime? LastActivated { get; private set; }

        private IObservable<bool> BindIsEnabled()
        {
            // enabled when user has monthly plan
            var isAbEnabled = _subscriptionService
                .ObserveProperty(x => x.Subscription)
                .Select(s =>
                s != null &&
                s.Status == BrabeZa.Client.Engine.Dto.SubscriptionStatusType.ACTIVE &&
                s.PlanType == BrabeZa.Client.Engine.Dto.SubscriptionPlanType.Full &&
                s.ExperimentBuckets.Contains(new KeyValuePair<string, string>("2022-04-password-manager", "variant")))
            .DistinctUntilChanged();

            // enabled when param "UiPasswordManagerNotificationActivated" is false - means that period between activation
            // and showing post activated notification is not passed.
            var isNotificationEnabled = _parameterService
                .ObserveParameter(x => x.UiPasswordManagerNotificationActivated);

            isAbEnabled.Subscribe(x => Log.Info($"Subscription changed, PWM notifications are {(x ? "ENABLED" : "DISABLED")}"));
            isNotificationEnabled.Subscribe(x => Log.Info($"PWM notification {(x ? "IS" : "is NOT")} already activated"));

            // CombineLatest emits only after both sources have produced a value, and the result is
            // true when the user qualifies and the notification is not yet activated; for example,
            // a qualified user whose notification is already activated gets false.
            return Observable.CombineLatest(isAbEnabled, isNotificationEnabled, (o1, o2) => (o1, o2))
                .Select(x => x.Item1 && !x.Item2)
                .DistinctUntilChanged();
        }
    }
}
