using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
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
    /// The client engine's jobs, through the objects the WPF client's container creates, against an
    /// App Service on 127.0.0.1. One class: the tests share the port file, so they run one by one.
    /// </summary>
    public class ClientEngineTests
    {
        private static IApplicationCoreService Start(EngineHarness harness)
        {
            var core = harness.Get<IApplicationCoreService>();
            core.Initialize();
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotConnected, "NotConnected");
            return core;
        }

        private static Location Find(EngineHarness harness, uint id)
        {
            var locations = harness.Get<ILocationsService>();
            Location found = null;
            EngineHarness.WaitFor(() => (found = locations.RootLocations?.Flatten(x => x.Children)
                                                        .FirstOrDefault(x => x.Id == id.ToString())) != null, "location " + id);
            return found;
        }

        [Fact]
        public void StatusFollowsTheServiceActivationAndConnectionState()
        {
            using var harness = new EngineHarness();
            var core = Start(harness);

            harness.Service.Connection.Value = TestAppService.InState(ConnectionState.Types.Status.Connected);
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.Connected, "Connected");

            harness.Service.Activation.Value = new ActivationStateReply
            {
                ActivationState = ActivationStateReply.Types.ActivationState.SubscriptionExpired,
                Reason = ActivationStateReply.Types.Reason.Success
            };
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.SubscriptionExpiredError, "SubscriptionExpiredError");

            // Activation refused by the service: not activated.
            harness.Get<ILicensingService>().ActivateWithCode("ABCDEF");
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotActivated, "NotActivated");
        }

        [Fact]
        public void SelectingALocationSetsTheServiceCurrentLocation()
        {
            using var harness = new EngineHarness();
            Start(harness);
            var london = Find(harness, TestAppService.LondonId);

            var locations = harness.Get<ILocationsService>();
            locations.SetSelectedLocation(london);

            EngineHarness.WaitFor(() => harness.Service.CurrentLocation.Value.Place.Location?.Id == TestAppService.LondonId, "service location");
            EngineHarness.WaitFor(() => locations.SelectedLocation?.Id == london.Id, "selected location");
        }

        [Fact]
        public void PreferencesRoundTripThroughTheService()
        {
            using var harness = new EngineHarness();
            Start(harness);
            var preferences = harness.Get<IPreferencesService>();
            EngineHarness.WaitFor(() => preferences.Preferences?.Protocol == VpnProtocol.Automatic, "preferences");

            var changed = ObjectExtensions.CloneJson(preferences.Preferences);
            changed.Protocol = VpnProtocol.LightwayUdp;
            changed.TrafficGuardLevel = 0;
            preferences.SetPreferences(changed);

            EngineHarness.WaitFor(() => preferences.Preferences?.Protocol == VpnProtocol.LightwayUdp, "protocol read back");
            Assert.Equal(0, preferences.Preferences.TrafficGuardLevel);
            Assert.Contains(harness.Service.Parameters.Value.Parameters, x => x.ProtocolCase() == Protocol.LightwayUdp);

            // A custom (dialog) preference is kept by the service as a UI parameter.
            const string key = "BrabeZa.Client.Windows.Managers.DialogService==HideWhenMinimized";
            preferences.Custom.SaveCustomProperty(key, UiAction.Send);
            Assert.True(preferences.Custom.LoadCustomProperty<UiAction>(key, out var action));
            Assert.Equal(UiAction.Send, action);
        }

        [Fact]
        public void ConnectsToTheChosenLocationAndDisconnects()
        {
            using var harness = new EngineHarness();
            var core = Start(harness);
            var london = Find(harness, TestAppService.LondonId);
            var vpn = harness.Get<IVpnService>();

            vpn.Connect(london);
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.Connected, "Connected");
            Assert.Equal(TestAppService.LondonId, harness.Service.ConnectRequests.Single().Location.Id);

            vpn.Disconnect();
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotConnected, "NotConnected");
        }

        [Fact]
        public void FavouriteLocationIsKeptByTheServiceAndComesBackMarked()
        {
            using var harness = new EngineHarness();
            Start(harness);
            var london = Find(harness, TestAppService.LondonId);

            harness.Get<ILocationsService>().FavoriteLocationAsync(london, true).Wait();

            var engine = harness.Get<IJsonRpcEngineService>();
            EngineHarness.WaitFor(() => engine.GetLocations().Locations.Single(x => x.Id == london.Id).Favorite, "favourite from the service");
            Assert.False(engine.GetLocations().Locations.Single(x => x.Id == TestAppService.ParisId.ToString()).Favorite);
        }

        [Fact]
        public void ActivatedStatusWaitsForTheSubscriptionThenFollowsIt()
        {
            using var harness = new EngineHarness();
            var subscription = harness.Service.CurrentSubscription.Value;
            harness.Service.CurrentSubscription.Value = new GetSubscriptionReply();
            var sink = harness.Get<IAppServiceEventSink>();
            int activation = 0, connection = 0;
            sink.ActivationStateChanged += _ => activation++;
            sink.VpnConnectionStateChanged += _ => connection++;
            var core = harness.Get<IApplicationCoreService>();
            var subscriptions = harness.Get<ISubscriptionService>();
            core.Initialize();

            // Activated and not connected, but no subscription yet: the state is held back.
            EngineHarness.WaitFor(() => activation > 0 && connection > 0, "activation and connection state");
            System.Threading.Thread.Sleep(500);
            Assert.NotEqual(ApplicationStatus.NotConnected, core.CurrentStatus);

            harness.Service.CurrentSubscription.Value = subscription;
            EngineHarness.WaitFor(() => core.CurrentStatus == ApplicationStatus.NotConnected, "NotConnected");
            EngineHarness.WaitFor(() => subscriptions.Subscription?.SubscriptionId == "7", "subscription");
            Assert.Equal(SubscriptionStatusType.ACTIVE, subscriptions.Subscription.Status);
            Assert.Equal(12, subscriptions.Subscription.BillingCycle);
        }

        [Fact]
        public void InAppMessagesFollowTheService()
        {
            using var harness = new EngineHarness();
            IEnumerable<InAppMessage> messages = null;
            harness.Get<IInAppMessagesService>().Messages.Subscribe(x => messages = x);
            Start(harness);
            EngineHarness.WaitFor(() => messages != null, "messages");
            Assert.Empty(messages);

            harness.Service.InAppMessages.Value = new GetInAppMessagesReply
            {
                Messages = { new InAppMessage { Id = "m1", Message = "New servers", ButtonText = "See", ButtonUrl = "https://example.com/servers" } }
            };

            EngineHarness.WaitFor(() => messages.Any(), "message m1");
            Assert.Equal("New servers", messages.Single().Message);
        }

        [Fact]
        public void LatestVersionComesFromTheServiceWithoutItsPrereleaseTag()
        {
            using var harness = new EngineHarness();
            var updates = harness.Get<EngineProxy.Services.Update.IUpdateService>();
            harness.Service.LatestVersion.Value = new GetLatestVersionReply { Version = "2.1.0beta", DownloadUrl = "https://example.com/setup.exe" };
            Start(harness);

            EngineHarness.WaitFor(() => updates.LatestApp.Value?.Version == new Version(2, 1, 0), "latest version 2.1.0");
            Assert.Equal(new Uri("https://example.com/setup.exe"), updates.LatestApp.Value.Url);
        }

        [Fact]
        public void FeatureFlagsFollowTheService()
        {
            using var harness = new EngineHarness();
            var features = harness.Get<IFeatureProvider>();
            Assert.False(features.HasFeature(Common.Shared.Features.AutoUpdate));

            Start(harness);

            EngineHarness.WaitFor(() => features.HasFeature(Common.Shared.Features.AutoUpdate), "feature flag");
        }

        [Fact]
        public void ClientFactoryTriesAgainAfterAFailureAndSetPasswordEmailReportsFailure()
        {
            using var harness = new EngineHarness();
            var io = new DiskIOService();
            var tokenFile = new DiskLocation(DiskArea.Public, "AccessTokens", "AppService_AccessToken");
            var token = io.ReadAllText(tokenFile);
            var factory = harness.Get<IAppServiceClientFactory>();

            io.DeleteFile(tokenFile);
            try
            {
                Assert.Throws<InvalidOperationException>(() => factory.GetClient());
            }
            finally
            {
                io.WriteAllText(tokenFile, token);
            }

            Assert.NotNull(factory.GetClient());
            Assert.True(factory.IsClientReady);
            // The App Service offers no set-password e-mail.
            Assert.False(harness.Get<ISupportService>().SendSetPasswordEmail());
        }
    }

    internal static class ParameterExtensions
    {
        public static Protocol? ProtocolCase(this Parameter parameter) =>
            parameter.ParameterCase == Parameter.ParameterOneofCase.Protocol ? parameter.Protocol : (Protocol?)null;
    }
}
