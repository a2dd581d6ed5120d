/*
 * Drives the four subscription executers through a shared Env. A subscription is placed on the
 * env, the executers are built against it, and time is advanced so their checks run. Every toast
 * the provider receives is then compared by its message type name. The theory pins which single
 * message, if any, each mix of days left and billing flags yields. The fact checks that the
 * shown-once flag in env.NotificationSettings outlives a second set of executers and is cleared by
 * a renewal.
 */
using System;
using System.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// N2: the check timer (CheckIntervalMinutes), the status and the engine's subscription → SubscriptionNotificationsExecuterBase →
    /// the expiring / expired / payment-failed executer → its message → the toast provider; the reset executer clears the shown-once flags.
    /// </summary>
    public class SubscriptionTests
    {
        /// <summary>
        /// The instances are not kept, and the tests see their effect only through env, so
        /// construction alone must hook each one to the env's timer and subscription. Calling this
        /// again builds a fresh set over the same storage and settings, which is how an app restart
        /// is played.
        /// </summary>
        private static void AllSubscriptionExecuters(Env env)
        {
            new SubscriptionExpiringNotificationsExecuter(env.Language.Object, env.Storage, env.Sync.Object, env.ClientUi.Object, env.Provider.Object,
                env.Browser.Object, env.Subscriptions.Object, env.NotificationSettings, env.Core.Object, env.Settings.Object);
            new SubscriptionExpiredNotificationsExecuter(env.Language.Object, env.Storage, env.Sync.Object, env.ClientUi.Object, env.Provider.Object,
                env.Browser.Object, env.Subscriptions.Object, env.NotificationSettings, env.Core.Object, env.Settings.Object);
            new PaymentFailedNotificationsExecuter(env.Language.Object, env.Storage, env.Sync.Object, env.ClientUi.Object, env.Provider.Object,
                env.Subscriptions.Object, env.NotificationSettings, env.Core.Object, env.Settings.Object);
            new ResetSubscriptionNotificationsExecuter(env.Language.Object, env.Storage, env.Sync.Object, env.Subscriptions.Object,
                env.NotificationSettings, env.Core.Object, env.Settings.Object);
        }

        /// <summary>
        /// Every field except the expiry and the two billing flags is fixed. The expiry is counted
        /// from the current UTC time, so 0.2 means about 4.8 hours ahead and -1 means a day past.
        /// </summary>
        private static SubscriptionData Subscription(double daysLeft, bool autoBill = false, bool lastBillFailed = false) => new SubscriptionData
        {
            PlanType = SubscriptionPlanType.Auto,
            Status = SubscriptionStatusType.Active,
            IapType = IapType.Stripe,
            AutoBill = autoBill,
            IsLastAutoBillFailure = lastBillFailed,
            ExpirationDate = DateTime.UtcNow.AddDays(daysLeft),
        };

        /// <summary>
        /// Seven rows. 3.5 and 0.2 days give the expiring reminder, and 6 days gives nothing. A
        /// past expiry without auto-bill gives the expired message, and a just-past expiry with a
        /// failed last auto-bill gives the payment-failed one. Auto-bill with a failure still 3
        /// days ahead gives nothing, and so does a past expiry with auto-bill and no failure.
        /// </summary>
        [Theory]
        [InlineData(3.5, false, false, "SubscriptionExpiringMessage")]
        [InlineData(0.2, false, false, "SubscriptionExpiringMessage")]
        [InlineData(6, false, false, null)]
        [InlineData(-1, false, false, "SubscriptionExpiredMessage")]
        [InlineData(-0.1, true, true, "PaymentFailedMessage")]
        [InlineData(3, true, true, null)]
        [InlineData(-1, true, false, null)]
        public void The_days_left_and_billing_choose_the_message(double daysLeft, bool autoBill, bool lastBillFailed, string expected)
        {
            var env = new Env();
            env.Subscription = Subscription(daysLeft, autoBill, lastBillFailed);
            AllSubscriptionExecuters(env);

            // One second is enough for the first check to run; the tests do not wait a full check
            // interval.
            env.Advance(TimeSpan.FromSeconds(1));

            // A null expectation becomes an empty sequence, so any toast at all, of any type,
            // fails that row.
            Assert.Equal(expected == null ? new string[0] : new[] { expected }, env.Shown.Select(m => m.GetType().Name));
        }

        [Fact]
        public void A_reminder_is_shown_once_even_after_a_restart_until_a_renewal_resets_it()
        {
            var env = new Env();
            env.Subscription = Subscription(3);
            AllSubscriptionExecuters(env);

            env.Advance(TimeSpan.FromSeconds(1));
            // More than an hour later another check runs, yet the reminder must not appear a
            // second time.
            env.Advance(TimeSpan.FromMinutes(61));
            Assert.Single(env.Shown);
            // The flag is set in the shared settings once the reminder has been shown; the second
            // set of executers reads it from there.
            Assert.True(env.NotificationSettings.IsSubscriptionExpiringNotificationDisplayed);

            // A new start of the app reads the flag from the side storage.
            AllSubscriptionExecuters(env);
            // The second set, built after the flag was stored, must not show the reminder either.
            env.Advance(TimeSpan.FromMinutes(61));
            Assert.Single(env.Shown);

            // The renewal moves the expiry 30 days ahead: the flags are cleared for the next cycle.
            env.SetSubscription(Subscription(30));
            // Moving the expiry 30 days ahead is enough for the flag to be cleared, without
            // advancing time.
            Assert.False(env.NotificationSettings.IsSubscriptionExpiringNotificationDisplayed);
            // Two days left falls in the reminder window again, and the count rises on
            // SetSubscription itself, with no call to Advance.
            env.SetSubscription(Subscription(2));
            Assert.Equal(2, env.Shown.Count);
        }
    }
}
