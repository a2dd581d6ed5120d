/*
 * Tests the OEM executers. The unsecure-network toast is driven by network changes through
 * Env.SetNetwork, and the not-activated popups are driven by the virtual clock and cancelled by a
 * subscription change. OEM settings are replaced on Env.Oem before the executers are built. The
 * counters in NotificationSettings show how many showings remain or have been made.
 */
using System;
using System.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem;
using BrabeZa.Client.Windows.Notification.App.Popups;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// N4: OEM installs. The engine's network data → OemUnsecureNetworkNotificationsExecuter → toast; the check timer and the
    /// subscription → OemNotActivatedNotificationsExecuter → the popup provider, until a sign-in cancels it.
    /// </summary>
    public class OemTests
    {
        [Fact]
        public void An_open_wifi_is_announced_at_most_once_a_day_while_showings_are_left()
        {
            var env = new Env();
            // Replacing Env.Oem works because the settings mock reads the field through a lambda.
            env.Oem = new OemSettings(env.Storage, OemManufacturer.Acer, true);
            new OemUnsecureNetworkNotificationsExecuter(env.Language.Object, env.Storage, env.Sync.Object, env.ClientUi.Object,
                env.Provider.Object, env.Subscriptions.Object, env.NotificationSettings, env.Core.Object, env.Settings.Object);
            var openWifi = new NetworkChangedData { NetworkType = NetworkType.NetworkTypeWifi, Secured = false, WiFiSsid = "Cafe" };

            env.SetNetwork(openWifi);
            var message = Assert.IsType<OemUnsecureNetworkMessage>(Assert.Single(env.Shown));
            Assert.Equal("Cafe", message.NetworkName);
            // One showing leaves 2 on the counter.
            Assert.Equal(2, env.NotificationSettings.OemUnsecureNetworkNotificationTimesLeft);

            // Moving to a secured network closes the open toast, toast1.
            env.SetNetwork(new NetworkChangedData { NetworkType = NetworkType.NetworkTypeWifi, Secured = true });
            Assert.Equal(new[] { "toast1" }, env.Closed);
            env.SetNetwork(openWifi);
            // The same open network again on the same day shows nothing new.
            Assert.Single(env.Shown);

            // One virtual day later the network qualifies again.
            env.Advance(TimeSpan.FromDays(1));
            env.SetNetwork(openWifi);
            Assert.Equal(2, env.Shown.Count);

            // With no showings left, even a new day shows nothing.
            env.NotificationSettings.OemUnsecureNetworkNotificationTimesLeft = 0;
            env.Advance(TimeSpan.FromDays(1));
            env.SetNetwork(openWifi);
            Assert.Equal(2, env.Shown.Count);
        }

        [Fact]
        public void Not_activated_popups_follow_the_schedule_until_a_sign_in_cancels_them()
        {
            var env = new Env();
            env.Oem = new OemSettings(env.Storage, OemManufacturer.Acer, true);
            // Saved as DateTime? under the keys the settings read, putting installation 16 days
            // and first logon 20 days in the past.
            env.Storage.Save<DateTime?>("Notification.BrabeZaInstallationDate", DateTime.Now.AddDays(-16));
            env.Storage.Save<DateTime?>("Notification.CurrentUserFirstLogonDate", DateTime.Now.AddDays(-20));
            env.Subscription = new SubscriptionData { Status = SubscriptionStatusType.Unknown };
            new OemNotActivatedNotificationsExecuter(env.Sync.Object, env.Subscriptions.Object, env.NotificationSettings, env.Settings.Object,
                env.ClientUi.Object, env.Popups.Object);
            new CancelOemNotActivatedNotificationsExecuter(env.Sync.Object, env.Subscriptions.Object, env.NotificationSettings, env.Settings.Object);

            // 16 days after installation the second step (15 days) is due: its popup is the access-content one.
            env.Advance(TimeSpan.FromSeconds(1));
            Assert.IsType<OemNotActivatedAccessContentPupupViewModel>(Assert.Single(env.Shown));
            // The counter records that the second step has been shown.
            Assert.Equal(2, env.NotificationSettings.OemNotActivatedNotificationTimesShown);
            // An hour later the same step is not repeated.
            env.Advance(TimeSpan.FromMinutes(61));
            Assert.Single(env.Shown);

            env.SetSubscription(new SubscriptionData { Status = SubscriptionStatusType.Active });
            // The sign-in sets the counter to 99.
            Assert.Equal(99, env.NotificationSettings.OemNotActivatedNotificationTimesShown);
            // Fifteen more days bring no popup once cancelled.
            env.Advance(TimeSpan.FromDays(15));
            Assert.Single(env.Shown);
        }
    }
}
