/*
 * Plain data holder for an OS name, a version string and a URL.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class LatestAppData
    {
        public string Os { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }
    }
}
