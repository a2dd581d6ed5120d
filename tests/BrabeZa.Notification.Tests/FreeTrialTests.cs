/*
 * Tests the free-trial executers, which act on the virtual clock rather than on events. Each test
 * sets the activation time, the subscription and the connected-before flag on an Env, then builds
 * all seven executers. It advances the clock one second and then 61 minutes, and compares the
 * shown message types, in order and joined by commas.
 */
using System;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// N3: the check timer, the status and the engine's subscription → FreeTrailNotificationExecuterBase → the free-trial executer of
    /// the moment (trial start, expiry, days after expiry) → its message → the toast provider, each once.
    /// </summary>
    public class FreeTrialTests
    {
        /// <summary>
        /// The tuple keeps the long argument lists short. The hasn't-connected-yet executer takes
        /// Vpn, AppContext and ClientUi instead of the browser.
        /// </summary>
        private static void AllFreeTrialExecuters(Env env)
        {
            var (l, s, sy, p, b, su, n, c, st) = (env.Language.Object, env.Storage, env.Sync.Object, env.Provider.Object, env.Browser.Object,
                env.Subscriptions.Object, env.NotificationSettings, env.Core.Object, env.Settings.Object);
            new FreeTrialHasntConnectedYetNotificationExecuter(l, s, sy, p, su, n, c, st, env.Vpn.Object, env.AppContext.Object, env.ClientUi.Object);
            new FreeTrialOneDayAfterStartedNotificationExecuter(l, s, sy, p, b, su, n, c, st);
            new FreeTrialOneDayBeforeExpireNotificationExecuter(l, s, sy, p, b, su, n, c, st);
            new FreeTrialExpiredJustNowNotificationExecuter(l, s, sy, p, b, su, n, c, st);
            new FreeTrialTwoDaysAfterExpiredNotificationExecuter(l, s, sy, p, b, su, n, c, st);
            new FreeTrialSevenDaysAfterExpiredNotificationExecuter(l, s, sy, p, b, su, n, c, st);
            new FreeTrialFourteenDaysAfterExpiredNotificationExecuter(l, s, sy, p, b, su, n, c, st);
        }

        /// <summary>
        /// Rows are days to expiry, hours since activation, connected before, and the expected
        /// messages. For example, 0.5 days left after 30 hours shows both the day-after-start and
        /// the day-before-expiry messages, while -31 days shows only the expired-just-now message.
        /// </summary>
        [Theory]
        [InlineData(2, 4, false, "FreeTrialHasntConnectedYetMessage")]
        [InlineData(2, 4, true, "")]
        [InlineData(2, 2, false, "")]
        [InlineData(2, 30, true, "FreeTrialOneDayAfterStartedMessage")]
        [InlineData(0.5, 30, true, "FreeTrialOneDayAfterStartedMessage,FreeTrialOneDayBeforeExpireMessage")]
        [InlineData(-1, 200, true, "FreeTrialExpiredJustNowMessage")]
        [InlineData(-3, 200, true, "FreeTrialExpiredJustNowMessage,FreeTrialTwoDaysAfterExpiredMessage")]
        [InlineData(-8, 300, true, "FreeTrialExpiredJustNowMessage,FreeTrialSevenDaysAfterExpiredMessage")]
        [InlineData(-20, 600, true, "FreeTrialExpiredJustNowMessage,FreeTrialFourteenDaysAfterExpiredMessage")]
        [InlineData(-31, 800, true, "FreeTrialExpiredJustNowMessage")]
        public void The_trial_dates_choose_the_message(double daysToExpiry, double hoursSinceActivation, bool connectedBefore, string expected)
        {
            var env = new Env();
            env.NotificationSettings.DidUserConnectedWithFreeTrialAccount = connectedBefore;
            // Measured from the real UtcNow, the same instant the Env clock starts from.
            env.Settings.Setup(x => x.FreeTrialActivationTime).Returns(DateTime.UtcNow.AddHours(-hoursSinceActivation));
            env.Subscription = new SubscriptionData
            {
                Status = daysToExpiry > 0 ? SubscriptionStatusType.SubscriptionValid : SubscriptionStatusType.SubscriptionExpired,
                SubscriptionFreeTrialType = SubscriptionFreeTrialType.ActiveFreeTrial,
                ExpirationDate = DateTime.UtcNow.AddDays(daysToExpiry),
            };
            AllFreeTrialExecuters(env);

            // Shown accumulates over both advances, so the expected list covers everything shown
            // in either step.
            env.Advance(TimeSpan.FromSeconds(1));
            env.Advance(TimeSpan.FromMinutes(61));

            Assert.Equal(expected, string.Join(",", env.Shown.Select(m => m.GetType().Name)));
        }

        [Fact]
        public void A_connection_ends_the_hasnt_connected_yet_reminder_for_good()
        {
            var env = new Env();
            env.Settings.Setup(x => x.FreeTrialActivationTime).Returns(DateTime.UtcNow.AddHours(-4));
            // No free-trial type is set on this subscription.
            env.Subscription = new SubscriptionData { Status = SubscriptionStatusType.SubscriptionValid, ExpirationDate = DateTime.UtcNow.AddDays(5) };
            // Set without an event because no executer exists yet; the core mock's lambda returns
            // this value to them.
            env.Status = ApplicationStatus.Connected;
            AllFreeTrialExecuters(env);

            env.Advance(TimeSpan.FromSeconds(1));
            // Disconnecting does not bring the reminder back once a connection has been seen.
            env.SetStatus(ApplicationStatus.NotConnected);
            env.Advance(TimeSpan.FromMinutes(61));

            Assert.Empty(env.Shown);
            // The connection was saved into the notification settings.
            Assert.True(env.NotificationSettings.DidUserConnectedWithFreeTrialAccount);
        }
    }
}
