/*
 * Mutable progress snapshot: percentage, stage text, current location and a slow-connect flag.
 */
namespace BrabeZa.Client.Engine.Services
{
    public class OperationProgress
    {
        public int Percentage { get; set; }
        public string Stage { get; set; }
        public string CurrentLocation { get; set; }
        public bool SlowConnectAttempts { get; set; }
    }
}
