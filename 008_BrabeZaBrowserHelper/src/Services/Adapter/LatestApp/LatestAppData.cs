/*
 * Immutable pair of an app version string and its URL, built from each latest-version reply.
 */
namespace BrabeZa.BrowserHelper.Services.Adapter.LatestApp
{
    public class LatestAppData
    {
        public LatestAppData(string version, string url)
        {
            Version = version;
            Url = url;
        }
        
        public string Version { get; }
        
        public string Url { get; }
    }
}
