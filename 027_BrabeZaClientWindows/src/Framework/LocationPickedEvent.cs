/*
 * Event payload carrying a picked Location together with the MustConnect and
 * RecommendedClustersOnly flags. The last flag defaults to false, and all values are fixed at
 * construction.
 */
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.Framework
{
    public class LocationPickedEvent
    {
        public LocationPickedEvent(Location location, bool mustConnect,bool recommendedClustersOnly=false)
        {
            Location = location;
            MustConnect = mustConnect;
            RecommendedClustersOnly = recommendedClustersOnly;
        }

        public Location Location { get; private set; }

        public bool MustConnect { get; private set; }

        public bool RecommendedClustersOnly { get; private set; }
    }
}
