/*
 * Describes a location that can hold child locations and report favorites and clusters. It checks
 * protocol support, exposes place and measured speed values, and raises progress and completion
 * events while latency and download speed are measured.
 */
using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Engine.Services
{
    public interface ILocation
    {
        bool SupportsProtocol(VpnProtocol protocol);
        string Name { get; }
        string Flag { get; }
        bool IsRecommended { get; }
        bool IsFavorite { get; }
        IEnumerable<ILocation> GetFavorites();
        IEnumerable<ILocation> GetClusters();
        IList<ILocation> Children { get; }
        string Uri { get; }
        /// <summary>
        /// Progress events carry a double, and separate finished events signal the end of each
        /// measurement.
        /// </summary>
        event EventHandler<DoubleEventArgs> LatencyProgressChanged;
        event EventHandler<DoubleEventArgs> DownloadSpeedProgressChanged;
        event EventHandler LatencyMeasureFinished;
        event EventHandler DownloadSpeedMeasureFinished;
        LocationType LocationType { get; }
        double SpeedIndex { get; }
        double Latency { get; }
        double DownloadSpeed { get; }
        string Id { get; }
        GeoLocationInfo GeoLocation { get; }
    }
}
