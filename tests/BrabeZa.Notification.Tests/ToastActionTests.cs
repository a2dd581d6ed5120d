/*
 * Sends toast button actions through ToastMessageActionExecuter and the executer factory, then
 * checks their effect on the VPN mock. Only the connection-error executer is real; every other
 * executer the factory takes is an empty Moq mock, so an action routed anywhere else leaves
 * env.Vpn untouched. Three actions are fired after the status is set, and exactly one Connect and
 * one Disconnect must reach the VPN.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Services.Reporting;
using Moq;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// N7: a toast button's argument "MessageType#action" → ToastMessageActionExecuter → NotificationExecuterFactory (message type
    /// name → executer) → the shown message's action → the engine.
    /// </summary>
    public class ToastActionTests
    {
        /// <summary>
        /// A default Moq mock: its members do nothing and return default values, and no call on it
        /// is verified.
        /// </summary>
        private static T None<T>() where T : class => new Mock<T>().Object;

        [Fact]
        public void A_button_runs_the_action_of_the_message_its_toast_shows()
        {
            var env = new Env();
            // Gives the executer a real Preferences object to read instead of the mock's empty
            // default.
            env.Preferences.Setup(x => x.Preferences).Returns(new BrabeZa.Client.Engine.Preferences { TrafficGuardLevel = 1 });
            var connectionError = new StatusConnectionErrorNotificationExecuter(env.Locations.Object, env.Language.Object, env.Storage,
                env.Core.Object, env.Sync.Object, env.Provider.Object, env.ClientUi.Object, env.Preferences.Object, env.AppContext.Object,
                env.Vpn.Object, env.Settings.Object);
            // Arguments bind by position, so connectionError must stay in the slot of the
            // connection-error executer interface, between the reconnecting and connection-limit
            // executers. Any other slot would hand the real executer to the wrong message type.
            var factory = new NotificationExecuterFactory(None<IReportingService>(),
                None<ISubscriptionExpiredNotificationsExecuter>(), None<ISubscriptionExpiringNotificationsExecuter>(),
                None<IPaymentFailedNotificationsExecuter>(), None<IResetSubscriptionNotificationsExecuter>(),
                None<IStatusConnectedNotificationExecuter>(), None<IStatusConnectingNotificationExecuter>(),
                None<IStatusReconnectingNotificationExecuter>(), connectionError,
                None<IStatusConnectionLimitReachedNotificationExecuter>(), None<IStatusDisconnectedNotificationExecuter>(),
                None<IFreeTrialExpiredJustNowNotificationExecuter>(), None<IFreeTrialOneDayBeforeExpireNotificationExecuter>(),
                None<IFreeTrialHasntConnectedYetNotificationExecuter>(), None<IFreeTrialOneDayAfterStartedNotificationExecuter>(),
                None<IFreeTrialTwoDaysAfterExpiredNotificationExecuter>(), None<IFreeTrialSevenDaysAfterExpiredNotificationExecuter>(),
                None<IFreeTrialFourteenDaysAfterExpiredNotificationExecuter>(), None<ICancelOemNotActivatedNotificationsExecuter>(),
                None<IOemNotActivatedNotificationsExecuter>(), None<IOemUnsecureNetworkNotificationsExecuter>(),
                None<IOemSecureNetworkNotificationsExecuter>(), None<IPasswordManagerNotificationsExecuter>(), None<IBrazeNotificationExecuter>());
            var actions = new ToastMessageActionExecuter(factory);

            // The status is set before any button is pressed, so the actions run against the
            // connection-error state.
            env.SetStatus(ApplicationStatus.ConnectionError);
            actions.ExecuteMessageAction("ConnectionErrorMessage", "try_again");
            actions.ExecuteMessageAction("ConnectionErrorMessage", "unblock");
            // ConnectedMessage resolves to a mock executer, so its try_again must add no second
            // Connect; the Times.Once check below would catch one.
            actions.ExecuteMessageAction("ConnectedMessage", "try_again");

            // The Connect match is exact: env.Location and three false flags. A call with any
            // other arguments leaves this verification at zero.
            env.Vpn.Verify(x => x.Connect(env.Location, false, false, false), Times.Once);
            env.Vpn.Verify(x => x.Disconnect(), Times.Once);
        }
    }
}
