namespace BrabeZa.Client.Windows.SpeedTest
{
    /// <summary>
    /// Stages of a speed test run from the speed test window, in order.
    /// </summary>
    public enum SpeedTestState
    {
        Prepared,
        Waiting,
        MeasureLatency,
        LatencyMeasured,
        MeasureDownloadSpeed,
        Finished,
        Canceled
    }
}
