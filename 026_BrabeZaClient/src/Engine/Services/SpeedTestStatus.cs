namespace BrabeZa.Client.Engine.Services {
    /// <summary>
    /// Base for speed-test messages; the type is fixed at construction.
    /// </summary>
    public abstract class SpeedTestStatus {
        protected SpeedTestStatus(SpeedTestType type) {
            Type = type;
        }

        /// <summary>
        /// Type of speed test which is the current message about status on
        /// </summary>
        public SpeedTestType Type { get; private set; }
    }

    public sealed class SpeedTestLocationProgress : SpeedTestStatus {
        /// <summary>
        /// This overload takes an integer percentage and always reports the test as unfinished.
        /// </summary>
        public SpeedTestLocationProgress(Location location, SpeedTestType type, int percentage, double downloadSpeed, double latency, double speedIndex)
            : this(location, type, percentage / 100.0, downloadSpeed, latency, speedIndex, false) {
        }

        public SpeedTestLocationProgress(Location location, SpeedTestType type, double percentage, double downloadSpeed, double latency, double speedIndex, bool isTestFinished)
            : base(type) {
            Location = location;
            // Only the upper bound is clamped: 1.7 becomes 1, but negative values pass through.
            // The cap of 1 expects a fraction, so the integer overload divides its percentage
            // by 100 first.
            if (percentage > 1) {
                percentage = 1;
            }
            Percentage = percentage;
            DownloadSpeed = downloadSpeed;
            Latency = latency;
            SpeedIndex = speedIndex;
            IsTestFinished = isTestFinished;
        }

        public Location Location { get; private set; }
        public double Percentage { get; private set; }
        public double DownloadSpeed { get; private set; }
        public double Latency { get; private set; }
        public double SpeedIndex { get; private set; }
        public bool IsTestFinished { get; private set; }
    }

    /// <summary>
    /// Final message of a run; its type is always Common.
    /// </summary>
    public sealed class SpeedTestFinished : SpeedTestStatus {
        public SpeedTestFinished()
            : this(false) {
        }

        public SpeedTestFinished(bool canceled)
            : base(SpeedTestType.Common) {
            Canceled = canceled;
        }

        public bool Canceled { get; set; }
    }
}
