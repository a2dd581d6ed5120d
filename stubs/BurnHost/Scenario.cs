// Stand-in for the WiX v3 Burn engine: the scenario file that tells the stand-in what the machine and the
// bundle's packages look like (what Burn would find on detect and get back from the packages on apply).
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace BurnHost
{
    public class Scenario
    {
        /// <summary>The bundle's command line; Burn's own switches (/quiet, /uninstall...) set Display and Action.</summary>
        public string CommandLine { get; set; } = "";

        /// <summary>Whether this bundle is already registered on the machine.</summary>
        public bool Installed { get; set; }

        public string DetectStatus { get; set; } = "0";

        public List<ScenarioBundle> RelatedBundles { get; set; } = new List<ScenarioBundle>();

        public List<ScenarioPackage> Packages { get; set; } = new List<ScenarioPackage>();

        /// <summary>Bundle variables set before the application starts (InstallFolder, WixBundleOriginalSource...).</summary>
        public Dictionary<string, string> Variables { get; set; } = new Dictionary<string, string>();

        /// <summary>How many times one engine step may be retried before the host gives up and fails it.</summary>
        public int MaxRetries { get; set; } = 2;

        public static int ParseCode(string code)
        {
            if (string.IsNullOrEmpty(code)) return 0;
            return code.StartsWith("0x")
                ? unchecked((int)uint.Parse(code.Substring(2), NumberStyles.HexNumber))
                : int.Parse(code);
        }
    }

    public class ScenarioBundle
    {
        public string Id { get; set; } = "{00000000-0000-0000-0000-000000000001}";
        public string Version { get; set; }
        /// <summary>A RelatedOperation name: MajorUpgrade, Downgrade, Removal...</summary>
        public string Operation { get; set; } = "MajorUpgrade";
    }

    public class ScenarioPackage
    {
        public string Id { get; set; }
        /// <summary>A PackageState name on detect: Absent, Present...</summary>
        public string State { get; set; } = "Absent";
        /// <summary>Payload path relative to the scenario folder; setup/<id> when not given.</summary>
        public string LocalSource { get; set; }
        public string DownloadSource { get; set; }
        /// <summary>HRESULT of acquiring the payload (0x80072EE7 for a network error...).</summary>
        public string CacheStatus { get; set; } = "0";
        /// <summary>HRESULTs the package returns on each execution, in turn (the last one repeats).</summary>
        public List<string> ExitCodes { get; set; } = new List<string> { "0" };
        /// <summary>An ApplyRestart name: None, RestartRequired, RestartInitiated.</summary>
        public string Restart { get; set; } = "None";
        public List<ScenarioMsiMessage> MsiMessages { get; set; } = new List<ScenarioMsiMessage>();
    }

    public class ScenarioMsiMessage
    {
        /// <summary>An InstallMessage name (Warning, Error, Info...).</summary>
        public string Type { get; set; } = "Warning";
        public string Message { get; set; } = "";
        public List<string> Data { get; set; } = new List<string>();

        /// <summary>Lets the JSON payload of a custom-action message be written as an object.</summary>
        [JsonProperty("payload")]
        public object Payload { get; set; }
    }
}
