namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Carries information about the speed test status
    /// </summary>
    public abstract class SpeedTestStatus
    {
        protected SpeedTestStatus(SpeedTestType type)
        {
            Type = type;
        }

        /// <summary>
        /// Type of the speed test this status is for
        /// </summary>
        public SpeedTestType Type { get; private set; }
    }

    /// <summary>
    /// Represents a progress made with discovering the optimal connection speed
    /// </summary>
    public sealed class SpeedTestLocationProgress : SpeedTestStatus
    {
        /// <summary>
        /// Integer overload; the percentage becomes a fraction and the test is marked unfinished.
        /// </summary>
        public SpeedTestLocationProgress(Location location, SpeedTestType type, int percentage, double downloadSpeed, double latency, double speedIndex)
            : this(location, type, percentage / 100.0, downloadSpeed, latency, speedIndex, false)
        {

        }

        /// <summary>
        /// Values above 1 are clamped to 1, so percentage is a 0..1 fraction, e.g. 1.3 becomes 1;
        /// negative values are not clamped.
        /// </summary>
        public SpeedTestLocationProgress(Location location, SpeedTestType type, double percentage, double downloadSpeed, double latency, double speedIndex, bool isTestFinished) : base(type)
        {
            Location = location;
            if (percentage > 1)
            {
                percentage = 1;
            }
            Percentage = percentage;
            DownloadSpeed = downloadSpeed;
            Latency = latency;
            SpeedIndex = speedIndex;
            IsTestFinished = isTestFinished;
        }

        /// <summary>
        /// Location for which this status is
        /// </summary>
        public Location Location { get; private set; }

        /// <summary>
        /// Progress percentage
        /// </summary>
        public double Percentage { get; private set; }

        public double DownloadSpeed { get; private set; }
        public double Latency { get; private set; }

        public double SpeedIndex { get; private set; }
        public bool IsTestFinished { get; private set; }
    };

    /// <summary>
    /// Signals that the speed test has finished
    /// </summary>
    public sealed class SpeedTestFinished : SpeedTestStatus
    {
        /// <summary>
        /// Builds an uncancelled finish signal.
        /// </summary>
        public SpeedTestFinished() : this(false)
        {
        }

        /// <summary>
        /// Finish signals always carry SpeedTestType.Common, whatever type of test ran.
        /// </summary>
        public SpeedTestFinished(bool canceled) : base(SpeedTestType.Common)
        {
            Canceled = canceled;
        }

        /// <summary>
        /// Whether the speed test was canceled. False by default.
        /// </summary>
        public bool Canceled { get; set; }
    }
}
