/*
 * Tests the recommended tab's view model, built with default fakes for every dependency except the
 * locations service, whose root and recommended locations each test sets before creating it.
 * Country builds a leaf location from an id and a country code, so a test can make several
 * locations share one country.
 */
using System.Collections.Generic;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Client.Windows.LocationPicker.Recommended;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Threading;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>Choose location: the recommended tab of the location picker.</summary>
    public class RecommendedViewModelTests
    {
        /// <summary>
        /// Every dependency except the locations service is a default fake, and the
        /// ImmediateSyncContext is passed as the last argument, so a test only has to set what the
        /// locations service returns before calling Create.
        /// </summary>
        private static RecommendedViewModel Create(ILocationsService locationsService)
        {
            return new RecommendedViewModel(locationsService, Fake<IDedicatedIpService>.New().Object,
                Fake<IFeatureProvider>.New().Object, Fake<ITaskFactory>.New().Object,
                Fake<IDipStateProxy>.New().Object, new ImmediateSyncContext());
        }

        private static Location Country(string id, string country)
        {
            // Name copies the id, the empty Children list makes the location a leaf, and the
            // country goes in as the third GeoLocationInfo argument with the others left empty.
            return new Location(id) { Name = id, Children = new List<Location>(), GeoLocation = new GeoLocationInfo("", "", country, "") };
        }

        [Fact]
        public void IsCreatedWhileTheDipProxyHasNoReadyState()
        {
            // Passes as long as construction does not throw while the dip-state proxy fake is left
            // at its defaults.
            Assert.NotNull(Create(Fake<ILocationsService>.New().Object));
        }

        [Fact]
        public void RecommendationsAreBuiltWhenTwoRegionsHoldTheSameCountry()
        {
            var locations = Fake<ILocationsService>.New();
            var europe = new Location("europe") { Children = new List<Location> { Country("uk-1", "UK") } };
            var americas = new Location("americas") { Children = new List<Location> { Country("uk-2", "UK") } };
            // Both regions hold a UK child with different ids, so the country UK appears twice
            // among the roots; the test expects the single recommendation, london, to come through
            // regardless.
            locations.Results["get_RootLocations"] = _ => new List<Location> { europe, americas };
            locations.Results["get_RecommendedLocations"] = _ => new List<Location> { Country("london", "UK") };
            var viewModel = Create(locations.Object);

            viewModel.RefreshRecommendedLocations();

            Assert.Equal("london", Assert.Single(viewModel.Recommendations).Id);
        }
    }
}
