/*
 * Drives the Xc Client against its native library, giving each test its own settings folder where
 * a vpn_root.txt file supplies the location list. Every ActivationStateChanged event is recorded
 * in order, so tests can check the sequence of states. Activate reaches the client's private
 * native handle by reflection and switches it to activated through a test-only entry point. The
 * tests cover an unactivated run, a refused activation, and an activated client's places,
 * favourites, endpoints and session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xc;
using Xunit;

namespace BrabeZa.Native.Tests
{
    /// <summary>
    /// Drives 035's Client over the native client stand-in: the client's settings path holds the
    /// location list the stand-in serves once activated.
    /// </summary>
    public class XcClientTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per test instance. xUnit creates one instance per test, so files
        /// never carry over between tests.
        /// </summary>
        private readonly string _settingsPath = Path.Combine(Path.GetTempPath(), "xc-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Events in arrival order, as (state, reason) pairs.
        /// </summary>
        private readonly List<(ActivationState State, Reason Reason)> _states = new List<(ActivationState, Reason)>();

        public XcClientTests()
        {
            Directory.CreateDirectory(_settingsPath);
        }

        public void Dispose()
        {
            // The recursive delete also removes the vpn_root.txt a test wrote.
            Directory.Delete(_settingsPath, true);
        }

        // Not part of the library's API: the stand-in's hook that only a test calls.
        [DllImport("libxvclient.dll", EntryPoint = "xc_stub_test_set_activated")]
        private static extern void SetActivated(IntPtr client);

        private Client NewClient()
        {
            var options = new ClientOptions
            {
                ApiHost = "127.0.0.1",
                SettingsPath = _settingsPath,
                SupportedProtocols = VpnProtocol.OpenVpnUdp | VpnProtocol.HeliumUdp,
            };
            var client = new Client(options);
            // Subscribed before Run, so the first state change is not missed.
            client.ActivationStateChanged += (state, reason) => _states.Add((state, reason));
            return client;
        }

        private static void Activate(Client client)
        {
            // Reads the private field named impl and casts it to XcImpl.XcClient. Its __Instance
            // is the native pointer the hook takes. If that field is renamed, GetField returns
            // null and this line throws at run time.
            var impl = (XcImpl.XcClient)typeof(Client).GetField("impl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
            SetActivated(impl.__Instance);
        }

        [Fact]
        public void RunStartsTheClientNotActivatedAndStopStopsIt()
        {
            var client = NewClient();
            // Before Run, no state change has been raised and the client reports Uninitialized.
            Assert.Equal(ActivationState.Uninitialized, client.ActivationState());

            client.Run();
            client.Stop();

            // Run followed by Stop yields exactly one recorded change, to NotActivated with
            // Success.
            Assert.Equal(new[] { (ActivationState.NotActivated, Reason.Success) }, _states);
            Assert.Contains("running: 0", client.GetDiagnostics(true));
        }

        [Fact]
        public void ActivationIsRefusedAndLeavesNoLocations()
        {
            // Each line is pipe-separated: a kind first, then its fields.
            File.WriteAllText(Path.Combine(_settingsPath, "vpn_root.txt"), "continent|eu|Europe\ncountry|de|DE|Germany\nlocation|1|Berlin\n");
            var client = NewClient();
            client.Run();

            // The attempt passes through Activating and then falls back to NotActivated with
            // NetworkError.
            client.Activate(client.CreateActivationRequestCode("ABCD-EFGH"));

            Assert.Equal((ActivationState.NotActivated, Reason.NetworkError), _states.Last());
            Assert.Contains((ActivationState.Activating, Reason.Success), _states);
            Assert.Equal(ActivationState.NotActivated, client.ActivationState());
            Assert.Null(client.VpnRoot);
            var places = new List<IPlace>();
            // With a null root and a limit of -1, iteration yields no places.
            client.IteratePlaces(client.Favourites, client.VpnRoot, -1, places.Add);
            Assert.Empty(places);
        }

        [Fact]
        public async Task ActivatedClientReadsPlacesCreatesSessionAndGetsEndpoints()
        {
            File.WriteAllText(Path.Combine(_settingsPath, "vpn_root.txt"), string.Join("\n",
                "continent|eu|Europe",
                "country|de|DE|Germany|de.png",
                "location|11|Germany - Berlin",
                "endpoint|openvpn_udp|berlin.example|127.0.0.2|1194||user|pass",
                "endpoint|ikev2|berlin-ike.example|127.0.0.3|500",
                "location|12|Germany - Frankfurt",
                "endpoint|helium_udp|fra.example|127.0.0.4|443|",
                "continent|am|Americas",
                "country|us|US|United States",
                "location|21|USA - New York",
                "endpoint|openvpn_udp|ny.example|127.0.0.5|1194",
                "recommended|US", ""));
            var client = NewClient();
            client.Run();
            // Sets the client activated without a network round trip, so the places from
            // vpn_root.txt become visible.
            Activate(client);

            Assert.Equal(ActivationState.Activated, client.ActivationState());
            var root = client.VpnRoot;
            // Continents keep the file's order. A country's locations are the location lines that
            // follow it until the next country or continent line.
            Assert.Equal(new[] { "Europe", "Americas" }, root.Continents.Select(c => c.Name));
            var germany = root.Continents[0].Countries.Single();
            Assert.Equal(new[] { "Germany - Berlin", "Germany - Frankfurt" }, germany.Locations.Select(l => l.Name));
            Assert.Equal("US", root.RecommendedCountries.Single().Code);
            // Here the smart location is the only location of the single recommended country.
            Assert.Equal("USA - New York", client.SmartLocation.Name);

            client.Favourites.Add(germany.Locations[1]);
            var favourites = new List<IPlace>();
            // The limit of 10 is above the single favourite, so exactly that one place comes back.
            client.IteratePlaces(client.Favourites, root, 10, favourites.Add);
            Assert.Equal(germany.Locations[1].PlaceId, favourites.Single().PlaceId);

            // The ikev2 endpoint is left out: the client supports OpenVPN UDP and Lightway UDP only.
            var endpoints = client.GenerateVpnEndpoints(germany);
            Assert.Equal(new[] { "berlin.example", "fra.example" }, endpoints.Select(e => e.Host));
            Assert.Equal(VpnProtocol.OpenVpnUdp, endpoints[0].Protocol);
            // Host returns the name from the endpoint line, not its IP, and the port is that
            // line's 1194.
            Assert.Equal(1194, endpoints[0].Port);

            var session = client.CreateVpnSession();
            var permission = await session.RequestPermissionToConnectAsync();
            // The test expects the permission request to fail with NetworkError.
            Assert.Equal(Reason.NetworkError, permission.Error);
        }
    }
}
