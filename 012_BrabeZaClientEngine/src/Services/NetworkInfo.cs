/*
 * Speed index, latency and download speed as doubles, each set to zero by the constructor.
 */
namespace BrabeZa.Client.Engine.Services
{
    public sealed class NetworkInfo
    {
        public double SpeedIndex { get; set; }
        public double Latency { get; set; }
        public double DownloadSpeed { get; set; }

        public NetworkInfo()
        {
            this.SpeedIndex = 0;
            this.Latency = 0;
            this.DownloadSpeed = 0;
        }
    }
}
