/*
 * Builds the client's engine objects in a fresh EngineHarness per test and starts them with
 * IApplicationCoreService.Initialize. EngineHarness.WaitFor then polls until their asynchronous
 * state matches the App Service shared by the collection. Many tests read the service back over
 * its gRPC client to confirm that the engine's request reached it. Tests needing activation call
 * Activate, which writes the subscription file before activating, while tests needing a signed-out
 * start sign out first. Each harness is disposed by its using declaration at the end of the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Tests;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils;
using Xunit;
using Location = BrabeZa.Client.Engine.Services.Location;

namespace BrabeZa.Client.Tests
{
    /// <summary>
    /// The client engine's jobs, through the objects the WPF client's container creates, against the App Service as its
    /// fixture starts it; the jobs behind activation run with the native-library stand-in activated by the test's own call.
    /// </summary>
    [Collection(AppServiceCollection.Name)]
    public class ClientEngineTests
    {
        /// <summary>
        /// Ids of the service's Berlin and Frankfurt locations, as the tests use them.
        /// </summary>
        private const uint BerlinId = 11, FrankfurtId = 12;
        private readonly AppServiceFixture _fixture;

        public ClientEngineTests(AppServiceFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The test's own activation of the stand-in, with the subscription the API server would send (the engine shows
        /// an activated state only with one).
        /// </summary>
        private void Activate()
        {
            // Fields separated by '|': subscription id 7, an expiry 200 days ahead in Unix
            // seconds, billing cycle 12, and a renewal link; the status test checks the id and the
            // billing cycle.
            System.IO.File.WriteAllText(System.IO.Path.Combine(TestServices.DataRoot, "XvClient", "subscription.txt"),
                "7|" + DateTimeOffset.UtcNow.AddDays(200).ToUnixTimeSeconds() + "|12|https://account.example/renew\n");
            _fixture.ActivateForTest();
        }

        /// <summary>
        /// Tests that watch engine events subscribe before calling this, so the events raised while
        /// the engine starts are caught too.
        /// </summary>
        private static IApplicationCoreService Start(EngineHarness harness)
        {
            var core = harness.Get<IApplicationCoreService>();
            core.Initialize();
            return core;
        }

        private static Location Find(EngineHarness harness, uint id)
        {
            var locations = harness.Get<ILocationsService>();
            Location found = null;
            // Polls until the location tree, flattened through Children, holds the id.
            // RootLocations is null until loaded, and engine ids are strings, so 11 is compared as
            // "11".
            EngineHarness.WaitFor(() => (found = locations.RootLocations?.Flatten(x => x.Children)
                                                        .FirstOrDefault(x => x.Id == id.ToString())) != null, "location " + id);
            return found;
        }

        [Fact]
        public void StatusFollowsActivationOnceTheSubscriptionComes()
        {
            // Signing out and deleting the subscription file make the engine start as
            // NotActivated.
            _fixture.Client.SignOut(new SignOutRequest());
            System.IO.File.Delete(System.IO.Path.Combine(TestServices.DataRoot, "XvClient", "subscription.txt"));
            using var harness = new EngineHarness();
            var activated = false;
            harness.Get<IAppServiceEventSink>().ActivationStateChanged +=
                x => activated |= x.ActivationState == ActivationStateReply.Types.ActivationState.Activated;
            var core = Start(harness);
            var subscriptions = harness.Get<ISubscriptionService>();
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotActivated, "NotActivated");

            // Activated but no subscription yet: the state is held back.
            _fixture.ActivateForTest();
            EngineHarness.WaitFor(() => activated, "activated");
            // Waiting half a second gives the engine time to react to the activation, so the
            // assert shows it stays NotActivated without a subscription.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(ApplicationStatus.NotActivated, core.CurrentStatus);

            Activate();
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotConnected, "NotConnected");
            EngineHarness.WaitFor(() => subscriptions.Subscription?.SubscriptionId == "7", "subscription");
            Assert.Equal(SubscriptionStatusType.ACTIVE, subscriptions.Subscription.Status);
            Assert.Equal(12, subscriptions.Subscription.BillingCycle);
        }

        [Fact]
        public void LocationsComeFromTheServiceAndSelectingOneSetsTheServiceCurrentLocation()
        {
            Activate();
            using var harness = new EngineHarness();
            Start(harness);
            var frankfurt = Find(harness, FrankfurtId);
            Assert.Equal("Germany - Frankfurt", frankfurt.Name);

            var locations = harness.Get<ILocationsService>();
            // The selection must reach the service, which the first wait checks, and then show as
            // the engine's selected location.
            locations.SetSelectedLocation(frankfurt);

            EngineHarness.WaitFor(() => _fixture.Client.GetCurrentLocation(new GetCurrentLocationRequest()).Place?.Location?.Id == FrankfurtId, "service location");
            EngineHarness.WaitFor(() => locations.SelectedLocation?.Id == frankfurt.Id, "selected location");
        }

        [Fact]
        public void PreferencesRoundTripThroughTheService()
        {
            using var harness = new EngineHarness();
            Start(harness);
            var preferences = harness.Get<IPreferencesService>();
            EngineHarness.WaitFor(() => preferences.Preferences != null, "preferences");

            // The changes are made on a copy and sent with SetPreferences, then read back from the
            // service.
            var changed = ObjectExtensions.CloneJson(preferences.Preferences);
            changed.Protocol = VpnProtocol.LightwayUdp;
            changed.TrafficGuardLevel = 0;
            preferences.SetPreferences(changed);

            EngineHarness.WaitFor(() => preferences.Preferences?.Protocol == VpnProtocol.LightwayUdp, "protocol read back");
            Assert.Equal(0, preferences.Preferences.TrafficGuardLevel);
            Assert.Equal(Protocol.LightwayUdp, _fixture.Client.GetParameters(new GetParametersRequest { Parameters = { ParameterName.Protocol } }).Parameters.Single().Protocol);

            // A custom (dialog) preference is kept by the service as a UI parameter.
            const string key = "BrabeZa.Client.Windows.Managers.DialogService==HideWhenMinimized";
            // A custom property saved by key must load back with the same value.
            preferences.Custom.SaveCustomProperty(key, UiAction.Send);
            Assert.True(preferences.Custom.LoadCustomProperty<UiAction>(key, out var action));
            Assert.Equal(UiAction.Send, action);
        }

        [Fact]
        public void ConnectsToTheChosenLocationThroughTheVpnServiceAndDisconnects()
        {
            Activate();
            using var harness = new EngineHarness();
            var core = Start(harness);
            var berlin = Find(harness, BerlinId);
            var vpn = harness.Get<IVpnService>();

            // The connection is checked both in the engine's status and in the service's state and
            // current location.
            vpn.Connect(berlin);
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.Connected, "Connected", 40);
            Assert.Equal(ConnectionState.Types.Status.Connected, _fixture.Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
            Assert.Equal(BerlinId, _fixture.Client.GetCurrentLocation(new GetCurrentLocationRequest()).Place.Location.Id);

            vpn.Disconnect();
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotConnected, "NotConnected");
            Assert.Equal(ConnectionState.Types.Status.NotConnected, _fixture.Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
        }

        [Fact]
        public void FavouriteLocationIsKeptByTheServiceAndComesBackMarked()
        {
            Activate();
            using var harness = new EngineHarness();
            Start(harness);
            var berlin = Find(harness, BerlinId);

            // Wait blocks until the favourite request finishes, before the engine's list is
            // polled.
            harness.Get<ILocationsService>().FavoriteLocationAsync(berlin, true).Wait();

            var engine = harness.Get<IJsonRpcEngineService>();
            EngineHarness.WaitFor(() => engine.GetLocations().Locations.Single(x => x.Id == berlin.Id).Favorite, "favourite from the service");
            Assert.True(_fixture.Client.GetFavoriteLocations(new GetFavoriteLocationsRequest()).Places.Any(x => x.Location?.Id == BerlinId));
        }

        [Fact]
        public void InAppMessagesFollowTheService()
        {
            // Signed out, the message list must be empty; writing the file and then activating
            // must bring message m1 to the subscriber.
            _fixture.Client.SignOut(new SignOutRequest());
            using var harness = new EngineHarness();
            IEnumerable<InAppMessage> messages = null;
            // The subscription is made before Start so the first list is seen.
            harness.Get<IInAppMessagesService>().Messages.Subscribe(x => messages = x);
            Start(harness);
            EngineHarness.WaitFor(() => messages != null, "messages");
            Assert.Empty(messages);

            System.IO.File.WriteAllText(System.IO.Path.Combine(TestServices.DataRoot, "XvClient", "in_app_messages.txt"),
                "m1|New servers|See|https://example.com/servers\n");
            _fixture.ActivateForTest();

            EngineHarness.WaitFor(() => messages.Any(), "message m1");
            Assert.Equal(("m1", "New servers"), (messages.Single().Id, messages.Single().Message));
        }

        [Fact]
        public void LatestVersionComesFromTheService()
        {
            using var harness = new EngineHarness();
            var updates = harness.Get<EngineProxy.Services.Update.IUpdateService>();
            Start(harness);

            // The engine's latest version must equal the service's, compared as parsed Version
            // values.
            EngineHarness.WaitFor(() => updates.LatestApp.Value?.Version == Version.Parse(TestServices.LatestVersion), "latest version");
            Assert.Equal(new Uri("https://www.example.com/download"), updates.LatestApp.Value.Url);
        }

        [Fact]
        public void FeatureFlagsFollowTheService()
        {
            using var harness = new EngineHarness();
            var features = harness.Get<IFeatureProvider>();
            Start(harness);

            // Enabling AutoUpdate on the service must reach the engine's feature provider.
            _fixture.Client.OverrideFeatures(new Common.Shared.RefreshFeaturesRequest { Features = { new Common.Shared.Feature { Type = Common.Shared.Features.AutoUpdate, IsEnabled = true } } });

            EngineHarness.WaitFor(() => features.HasFeature(Common.Shared.Features.AutoUpdate), "feature flag");
        }

        [Fact]
        public void ClientFactoryTriesAgainAfterAFailureAndSetPasswordEmailReportsFailure()
        {
            using var harness = new EngineHarness();
            var io = new DiskIOService();
            // The App Service access token file, read first so the finally block can write it
            // back.
            var tokenFile = new DiskLocation(DiskArea.Public, "AccessTokens", "AppService_AccessToken");
            var token = io.ReadAllText(tokenFile);
            var factory = harness.Get<IAppServiceClientFactory>();

            io.DeleteFile(tokenFile);
            try
            {
                // Without the token, GetClient throws InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => factory.GetClient());
            }
            finally
            {
                // Restoring the token keeps the service usable for the other tests and for the
                // next GetClient.
                io.WriteAllText(tokenFile, token);
            }

            // After the failure, a second GetClient succeeds, so the factory tries again rather
            // than keeping the failure.
            Assert.NotNull(factory.GetClient());
            Assert.True(factory.IsClientReady);
            // The App Service offers no set-password e-mail.
            Assert.False(harness.Get<ISupportService>().SendSetPasswordEmail());
        }
    }
}
