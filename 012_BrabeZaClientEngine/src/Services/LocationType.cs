namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Location types: cluster, country, region.
    /// </summary>
    public enum LocationType
    {
        /// <summary>
        /// Cluster is zero, so an unset LocationType reads as Cluster.
        /// </summary>
        Cluster,
        Country,
        Region
    }
}
