/*
 * Orders the speed test phases from Pending (0, the default) to Finished (6).
 */
namespace BrabeZa.Client.Engine.Dto
{
    public enum SpeedTestState 
    {
        Pending, 
        RunningLatencyTests, 
        RunningDownloadTests, 
        LatencyTestsFinished, 
        DownloadTestsFinished, 
        Cancelled, 
        Finished
    }
}
