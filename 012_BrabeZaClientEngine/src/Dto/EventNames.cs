/*
 * Holds event names as string constants whose values match their identifiers, so publishers and
 * subscribers compare against one shared spelling.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public static class EventNames
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies at build time, so changing a
        /// value means rebuilding them.
        /// </summary>
        public const string SpeedTestFinished = "SpeedTestFinished";
        public const string VPNClustersUpdated = "VPNClustersUpdated";
        public const string MessagesUpdated = "MessagesUpdated";
        public const string SmartLocationChanged = "SmartLocationChanged";
        public const string SelectedLocationChanged = "SelectedLocationChanged";
        public const string WaitForNetworkReady = "WaitForNetworkReady";
        public const string SubscriptionChanged = "SubscriptionChanged";
        public const string NetworkChanged = "NetworkChanged";
        public const string LatestAppChanged = "LatestAppChanged";
        public const string AppUpdateChanged = "AppUpdateChanged";
    }
}
