/*
 * Tests that the connection-status executers turn status changes on the mocked core service into
 * toasts. Each test builds an Env and constructs executers over its mocks without keeping any
 * reference to them. It then drives them only through Env.SetStatus, which updates the status
 * field and raises PropertyChanged. Results are read from Env.Shown, the messages handed to the
 * provider in order, and from Env.Closed, the toast ids the executers closed.
 */
using System;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    /// <summary>
    /// N1: the engine's status change → StatusNotificationExecuterBase → the status executer → its message → the toast provider.
    /// </summary>
    public class ConnectionStatusTests
    {
        /// <summary>
        /// Builds the connected, reconnecting, connection-error and disconnected executers
        /// together, so the tests can check that a status change reaches only the executer for that
        /// status.
        /// </summary>
        private static void AllStatusExecuters(Env env)
        {
            new StatusConnectedNotificationExecuter(env.Language.Object, env.Storage, env.Core.Object, env.Sync.Object, env.Provider.Object,
                env.ClientUi.Object, env.AppContext.Object, env.Vpn.Object, env.Locations.Object, env.Settings.Object);
            new StatusReconnectingNotificationExecuter(env.Language.Object, env.Storage, env.Core.Object, env.Sync.Object, env.Provider.Object,
                env.ClientUi.Object, env.Preferences.Object, env.AppContext.Object, env.Vpn.Object, env.Locations.Object, env.Settings.Object);
            new StatusConnectionErrorNotificationExecuter(env.Locations.Object, env.Language.Object, env.Storage, env.Core.Object, env.Sync.Object,
                env.Provider.Object, env.ClientUi.Object, env.Preferences.Object, env.AppContext.Object, env.Vpn.Object, env.Settings.Object);
            new StatusDisconnectedNotificationExecuter(env.Language.Object, env.Storage, env.Core.Object, env.Sync.Object, env.Provider.Object,
                env.ClientUi.Object, env.AppContext.Object, env.Settings.Object, env.Locations.Object);
        }

        [Fact]
        public void Connected_shows_the_connected_toast_with_its_title_text_and_logo()
        {
            var env = new Env();
            AllStatusExecuters(env);

            env.SetStatus(ApplicationStatus.Connected);

            // Single proves that no other executer answered Connected. Titles and texts come back
            // as their localization keys here.
            var message = Assert.IsType<ConnectedMessage>(Assert.Single(env.Shown));
            Assert.Equal("notification.connected.title", message.Title);
            Assert.Equal("notification.connected.text", message.Description);
            Assert.Equal(NotificationImageConstants.DefaultBrabeZaLogo, message.Logo);
        }

        [Fact]
        public void Each_status_gets_its_own_toast_and_the_previous_one_is_withdrawn()
        {
            var env = new Env();
            AllStatusExecuters(env);

            env.SetStatus(ApplicationStatus.Connected);
            env.SetStatus(ApplicationStatus.Reconnecting);
            env.SetStatus(ApplicationStatus.ConnectionError);

            Assert.Equal(new[] { typeof(ConnectedMessage), typeof(ReconnectingMessage), typeof(ConnectionErrorMessage) },
                env.Shown.Select(m => m.GetType()));
            // Ids come from Env.Record, counting from toast1. Showing the reconnecting toast
            // closed toast1, the error toast closed toast2, and toast3 is still open.
            Assert.Equal(new[] { "toast1", "toast2" }, env.Closed);
            // The expected title and text keys differ in their network-lock suffix.
            Assert.Equal("notification.reconnecting_network_lock_on.title", ((UIMessage)env.Shown[1]).Title);
            Assert.Equal("notification.reconnecting_network_lock_off.text", ((UIMessage)env.Shown[1]).Description);
        }

        [Fact]
        public void Disconnected_is_shown_only_after_a_connection_and_never_while_the_client_is_in_front()
        {
            var env = new Env();
            AllStatusExecuters(env);

            // Disconnected after Connecting, with no Connected in between, shows nothing.
            env.SetStatus(ApplicationStatus.Connecting);
            env.SetStatus(ApplicationStatus.Disconnected);
            Assert.Empty(env.Shown);

            env.SetStatus(ApplicationStatus.Connected);
            env.SetStatus(ApplicationStatus.Disconnected);
            Assert.IsType<DisconnectedMessage>(env.Shown.Last());

            // Set up after the executers exist, so it takes effect only if the flag is read at
            // each status change.
            env.ClientUi.Setup(x => x.IsClientAppForeground).Returns(true);
            // Clearing the list makes the next Empty check cover only this last
            // Connected–Disconnected pair.
            env.Shown.Clear();
            env.SetStatus(ApplicationStatus.Connected);
            env.SetStatus(ApplicationStatus.Disconnected);
            Assert.Empty(env.Shown);
        }
        /// <summary>
        /// Rows are autoconnect, a Connected entry after client start, and whether the toast is
        /// expected. Only autoconnect with the single Connected entry placed 5 minutes before start
        /// shows ConnectingMessage; the entry at start + 5 or autoconnect off suppresses it.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(true, true, false)]
        [InlineData(false, false, false)]
        public void Connecting_is_announced_for_an_autoconnect_with_no_connection_since_the_client_started(bool autoconnect,
            bool connectedSinceClientStart, bool shown)
        {
            var env = new Env();
            // Starting ten minutes back keeps the +5 minute history entry in the past.
            var clientStart = DateTime.Now.AddMinutes(-10);
            env.Preferences.Setup(x => x.Preferences).Returns(new BrabeZa.Client.Engine.Preferences { Autoconnect = autoconnect });
            env.ClientUi.Setup(x => x.StartingTimeOfClientApp).Returns(clientStart);
            env.Core.Setup(x => x.StatusHistory).Returns(new[]
            {
                new ApplicationStatusHistory(clientStart.AddMinutes(connectedSinceClientStart ? 5 : -5), ApplicationStatus.Connected),
            });
            // Only the connecting executer exists, so Shown holds nothing else.
            new StatusConnectingNotificationExecuter(env.Language.Object, env.Storage, env.Core.Object, env.Sync.Object, env.Provider.Object,
                env.ClientUi.Object, env.Preferences.Object, env.AppContext.Object, env.Vpn.Object, env.Locations.Object, env.Settings.Object);

            env.SetStatus(ApplicationStatus.Connecting);

            Assert.Equal(shown ? new[] { typeof(ConnectingMessage) } : new Type[0], env.Shown.Select(m => m.GetType()));
        }
    }
}
