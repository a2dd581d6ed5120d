/*
 * Provides the harness for the notification executer tests. MemoryStorage replaces persistent
 * storage with a dictionary, and Env holds Moq mocks of every service an executer takes, plus the
 * real NotificationSettingsService. Status, network and subscription sit in plain fields that the
 * mocks read through lambdas, so a test drives an executer by changing a field and raising
 * PropertyChanged through SetStatus, SetNetwork or SetSubscription. The toast and popup mocks
 * record messages in Shown and return ids from one shared counter; Close records ids in Closed.
 * Dispatcher work runs inline, while the default scheduler and the clock are one
 * HistoricalScheduler that moves only through Advance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Threading;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.NotificationSetting;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services.Localization;
using Moq;
using Windows.UI.Notifications;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// The side storage in memory (the registry's place).
    /// </summary>
    public class MemoryStorage : ITypedStorage
    {
        /// <summary>
        /// Values are kept as object, so Load has to type-check them.
        /// </summary>
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>
        /// Returns default when the key is missing, when the value is not a T, or when the stored
        /// value is null. A DateTime saved through Save&lt;DateTime?&gt; is boxed as DateTime and
        /// still loads as DateTime?.
        /// </summary>
        public T Load<T>(string key) => Values.TryGetValue(key, out var value) && value is T typed ? typed : default;

        /// <summary>
        /// Overwrites any value already under the key.
        /// </summary>
        public void Save<T>(string key, T obj) => Values[key] = obj;

        /// <summary>
        /// T is unused; removing a missing key does nothing.
        /// </summary>
        public void Delete<T>(string key) => Values.Remove(key);
    }

    /// <summary>
    /// The services an executer takes, as mocks with settable engine state; the notification settings
    /// are the real service over the in-memory side storage. Rx work runs at once, and the check
    /// timer on a virtual clock that the test advances.
    /// </summary>
    public class Env
    {
        public readonly MemoryStorage Storage = new MemoryStorage();
        /// <summary>
        /// Starts at the real current time, so dates the tests build from DateTime.Now or UtcNow
        /// line up with it. After that it moves only through Advance.
        /// </summary>
        public readonly HistoricalScheduler Clock = new HistoricalScheduler(DateTimeOffset.UtcNow);
        /// <summary>
        /// Filled by both toast Show setups and by the popup Show setup, in call order.
        /// </summary>
        public readonly List<IMessage> Shown = new List<IMessage>();
        public readonly List<string> Closed = new List<string>();

        public readonly Mock<ILanguageService> Language = new Mock<ILanguageService>();
        public readonly Mock<IApplicationCoreService> Core = new Mock<IApplicationCoreService>();
        public readonly Mock<ISubscriptionService> Subscriptions = new Mock<ISubscriptionService>();
        public readonly Mock<ISyncContext> Sync = new Mock<ISyncContext>();
        public readonly Mock<INotificationProvider> Provider = new Mock<INotificationProvider>();
        public readonly Mock<IPopupNotificationProvider> Popups = new Mock<IPopupNotificationProvider>();
        public readonly Mock<IClientUIService> ClientUi = new Mock<IClientUIService>();
        public readonly Mock<ISettingsService> Settings = new Mock<ISettingsService>();
        public readonly Mock<IAppContext> AppContext = new Mock<IAppContext>();
        public readonly Mock<IVpnService> Vpn = new Mock<IVpnService>();
        public readonly Mock<ILocationsService> Locations = new Mock<ILocationsService>();
        public readonly Mock<IPreferencesService> Preferences = new Mock<IPreferencesService>();
        public readonly Mock<BrabeZa.Client.Windows.Platform.Browsers.IUserWebBrowser> Browser = new Mock<BrabeZa.Client.Windows.Platform.Browsers.IUserWebBrowser>();
        public readonly NotificationSettingsService NotificationSettings;

        public ApplicationStatus Status = ApplicationStatus.NotConnected;
        public SubscriptionData Subscription;
        public NetworkChangedData Network;
        public OemSettings Oem;
        public readonly BrabeZa.Client.Engine.Services.Location Location = new BrabeZa.Client.Engine.Services.Location("fr") { Name = "France" };

        public Env()
        {
            // The settings service and the default OEM settings share Storage with the tests,
            // which can also save keys into it directly.
            NotificationSettings = new NotificationSettingsService(Storage);
            Oem = new OemSettings(Storage);
            Language.Setup(x => x.DefaultLanguage).Returns(new Language("en", "English", "English", "english", "en-US", null));
            // A lambda makes each read return the current field; Returns(Status) would freeze the
            // value at setup time. The same holds for NetworkData, Subscription and Oem.
            Core.Setup(x => x.CurrentStatus).Returns(() => Status);
            Core.Setup(x => x.NetworkData).Returns(() => Network);
            // Empty history by default; tests may set up a history of their own.
            Core.Setup(x => x.StatusHistory).Returns(Array.Empty<ApplicationStatusHistory>());
            Subscriptions.Setup(x => x.Subscription).Returns(() => Subscription);
            // Dispatcher work runs inline on the calling thread, so an assertion right after
            // SetStatus already sees its effect.
            Sync.Setup(x => x.DispatcherScheduler).Returns(Scheduler.Immediate);
            // Timed work waits on the virtual clock until Advance moves it.
            Sync.Setup(x => x.DefaultScheduler).Returns(Clock);
            // Now and UtcNow come from the same virtual clock, so they agree with the timers.
            Sync.Setup(x => x.Now).Returns(() => Clock.Now.LocalDateTime);
            Sync.Setup(x => x.UtcNow).Returns(() => Clock.Now.UtcDateTime);
            Settings.Setup(x => x.Oem).Returns(() => Oem);
            AppContext.Setup(x => x.Location).Returns(Location);
            Preferences.Setup(x => x.Preferences).Returns(new BrabeZa.Client.Engine.Preferences { TrafficGuardLevel = 0 });

            // One counter is captured by all three Show setups, so toasts and popups share a
            // single numbering.
            var shownCount = 0;
            Provider.Setup(x => x.Show(It.IsAny<IMessage>())).Returns((IMessage m) => Record(m, ref shownCount));
            Provider.Setup(x => x.Show(It.IsAny<IMessage>(), It.IsAny<Action<ToastDismissedEventArgs>>(), It.IsAny<Action<ToastFailedEventArgs>>(), It.IsAny<CancellationToken>()))
                .Returns((IMessage m, Action<ToastDismissedEventArgs> d, Action<ToastFailedEventArgs> f, CancellationToken t) => Record(m, ref shownCount));
            Provider.Setup(x => x.Close(It.IsAny<string>())).Callback((string id) => Closed.Add(id));
            Popups.Setup(x => x.Show(It.IsAny<IMessage>())).Returns((IMessage m) => Record(m, ref shownCount));
        }

        /// <summary>
        /// The pre-increment makes the first call return "toast1".
        /// </summary>
        private string Record(IMessage message, ref int count)
        {
            Shown.Add(message);
            return "toast" + ++count;
        }

        public void SetStatus(ApplicationStatus status)
        {
            // The field is set before the event is raised, so handlers that read CurrentStatus see
            // the new value.
            Status = status;
            Core.Raise(x => x.PropertyChanged += null, new PropertyChangedEventArgs(nameof(IApplicationCoreService.CurrentStatus)));
        }

        public void SetNetwork(NetworkChangedData network)
        {
            Network = network;
            Core.Raise(x => x.PropertyChanged += null, new PropertyChangedEventArgs(nameof(IApplicationCoreService.NetworkData)));
        }

        public void SetSubscription(SubscriptionData subscription)
        {
            Subscription = subscription;
            // Raised on the subscriptions mock, not on the core mock.
            Subscriptions.Raise(x => x.PropertyChanged += null, new PropertyChangedEventArgs(nameof(ISubscriptionService.Subscription)));
        }

        /// <summary>
        /// Moves the virtual clock, so the executers' check timers tick.
        /// </summary>
        public void Advance(TimeSpan time) => Clock.AdvanceBy(time);
    }
}
