namespace BrabeZa.Client.Engine.Services {
    /// <summary>
    /// Vpn connection progress
    /// </summary>
    public class OperationProgress {
        /// <summary>
        /// Progress in percent
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// Stage name as a free-form string.
        /// </summary>
        public string Stage { get; set; }

        public string CurrentLocation { get; set; }

        public bool SlowConnectAttempts { get; set; }
    }
}
