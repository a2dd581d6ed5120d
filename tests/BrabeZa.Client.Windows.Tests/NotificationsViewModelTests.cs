/*
 * Tests which banner NotificationsViewModel shows for a given client state, and what
 * NewVersionAvailableViewModel does when the user asks for the new version. Both are built from
 * recording fakes whose property getters are answered by Results entries keyed as get_ plus the
 * property name. The banner test hands the sync context a HistoricalScheduler as its timer
 * scheduler, so timed work runs only when the test advances that clock.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Updater;
using IUserWebBrowser = BrabeZa.Client.Windows.Platform.Browsers.IUserWebBrowser;
using BrabeZa.Client.Windows.X3.VPN.Notifications;
using BrabeZa.Client.Windows.X3.VPN.Notifications.PasswordManager;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Utils.Reactive;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// The banner above the main screen: which notification is shown for the client's state, and what
    /// the new-version banner does when clicked.
    /// </summary>
    public class NotificationsViewModelTests
    {
        [Fact]
        public void ConnectedWithNoOtherBannerShowsTheBrowserExtensionBanner()
        {
            var timer = new HistoricalScheduler();
            var core = Fake<IApplicationCoreService>.New();
            // The state is chosen so no other banner applies: connected, an active subscription,
            // an update stream that never emits, and an inactive password-manager promo.
            core.Results["get_CurrentStatus"] = _ => ApplicationStatus.Connected;
            var settings = Fake<ISettingsService>.New();
            settings.Results["get_Timings"] = _ => TimingSettings.Normal;
            var subscription = Fake<ISubscriptionService>.New();
            subscription.Results["get_Subscription"] = _ => new SubscriptionData { Status = SubscriptionStatusType.ACTIVE };
            var autoUpdate = Fake<IAutoUpdateService>.New();
            autoUpdate.Results["get_UpdatesAvailable"] = _ => new ValueObservable<bool>(Observable.Never<bool>());
            var pwm = Fake<IPwmPromoManager>.New();
            pwm.Results["get_IsActive"] = _ => Observable.Return(false);
            var browserExtension = Fake<IGetBrowserExtensionViewModel>.New().Object;

            var notifications = new NotificationsViewModel(core.Object, new ImmediateSyncContext { TimerScheduler = timer },
                settings.Object, Fake<IUserWebBrowser>.New().Object, subscription.Object, Fake<IUpdateService>.New().Object,
                pwm.Object, Fake<ISubscriptionExpiringViewModel>.New().Object, Fake<ISubscriptionExpiredViewModel>.New().Object,
                Fake<IFreeTrialExpiringViewModel>.New().Object, Fake<IFreeTrialExpiredViewModel>.New().Object,
                Fake<IPaymentFailedViewModel>.New().Object, Fake<INewVersionAvailableViewModel>.New().Object, browserExtension,
                Fake<IPasswordManagerViewModel>.New().Object, autoUpdate.Object, Fake<IFeatureProvider>.New().Object,
                Fake<IUpdateSuccessfulViewModel>.New().Object);
            // Advancing the clock by a single tick lets work queued on the timer scheduler run
            // before ActiveItem is read.
            timer.AdvanceBy(TimeSpan.FromTicks(1));

            // The check is for the same instance that was injected, not just any view model of
            // that type.
            Assert.Same(browserExtension, notifications.ActiveItem);
        }

        [Fact]
        public void GettingTheNewVersionWithTheAutoUpdateFeatureAndAFoundUpdateUpdatesInPlace()
        {
            var autoUpdate = Fake<IAutoUpdateService>.New();
            // The update stream reports true at once, so an update is already known when the
            // download is asked for.
            autoUpdate.Results["get_UpdatesAvailable"] = _ => new ValueObservable<bool>(Observable.Return(true));
            var features = Fake<IFeatureProvider>.New();
            // HasFeature answers true only for AutoUpdate.
            features.Results[nameof(IFeatureProvider.HasFeature)] = args => (Features)args[0] == Features.AutoUpdate;
            var browser = Fake<IUserWebBrowser>.New();
            var newVersion = new NewVersionAvailableViewModel(Fake<IApplicationCoreService>.New().Object, null,
                Fake<IUpdateService>.New().Object, browser.Object, features.Object, autoUpdate.Object);

            newVersion.DownloadNewVersionAsync();

            Assert.Single(autoUpdate.CallsTo(nameof(IAutoUpdateService.PerformUpdate)));
            // The update is done in place by PerformUpdate, called once, and the browser is never
            // touched.
            Assert.Empty(browser.Calls);
        }
    }
}
