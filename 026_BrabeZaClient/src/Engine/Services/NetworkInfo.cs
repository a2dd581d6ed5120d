/*
 * Network measurements for a location, namely speed index, latency and download speed, all
 * starting at zero.
 */
namespace BrabeZa.Client.Engine.Services {
    public sealed class NetworkInfo {
        public NetworkInfo() {
            SpeedIndex = 0;
            Latency = 0;
            DownloadSpeed = 0;
        }

        public double SpeedIndex { get; set; }

        public double Latency { get; set; }

        public double DownloadSpeed { get; set; }
    }
}
