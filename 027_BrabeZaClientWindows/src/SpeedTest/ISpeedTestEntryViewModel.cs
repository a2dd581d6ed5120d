/*
 * Contract for one row of a speed test: a location with its id, flag, name and current
 * SpeedTestState. It holds the measured latency, download speed and speed index, and pairs latency
 * and download speed with read-only progress values. Results arrive through HandleProgress and
 * HandleFinish, which both take a SpeedTestLocationProgress.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.SpeedTest
{
    public interface ISpeedTestEntryViewModel
    {
        string Id { get; }
        string Flag { get; }
        string Name { get; }
        SpeedTestState State { get; }

        double SpeedIndex { get; set; }
        double Latency { get; set; }
        double LatencySpeedProgress { get; }
        double DownloadSpeed { get; set; }
        double DownloadSpeedProgress { get; }
        bool IsFavorite { get; set; }
        Location Location { get; }

        bool Initialize();
        void SelectLocation();
        void ConnectTo();
        void Finish();
        void Cancel();
        void SyncFavoriteStatus();
        void NotifySpeedProgresses();
        void HandleProgress(SpeedTestLocationProgress progress);
        void HandleFinish(SpeedTestLocationProgress progress);
    }
}
