// Stand-in for the state a Windows machine keeps about drivers, network adapters and services
// (the driver store, the network adapter list, the Service Control Manager database). The tool
// stand-ins and the WMI/SCM stand-ins read and change it; every change is also written to History,
// so what each call installed, started or removed can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrabeZa.Common.Shared.IO;
using Newtonsoft.Json;

namespace BrabeZa.InstallerHosts
{
    public class HostDriver
    {
        public string Name { get; set; }
        public string PathName { get; set; }
        public string State { get; set; }
    }

    public class HostAdapter
    {
        public string ServiceName { get; set; }
        public string Name { get; set; }
        public string NetConnectionID { get; set; }
        public bool NetEnabled { get; set; }
    }

    public class HostService
    {
        public string Name { get; set; }
        public string Status { get; set; }
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public class HostState
    {
        public List<HostDriver> Drivers { get; set; } = new List<HostDriver>();
        public List<HostAdapter> Adapters { get; set; } = new List<HostAdapter>();
        public List<HostService> Services { get; set; } = new List<HostService>();
        public List<string> History { get; set; } = new List<string>();

        /// <summary>
        /// The state file: HostState/installer-hosts.json in the data folder (BRABEZA_DATA_DIR).
        /// </summary>
        public static string FilePath => Path.Combine(DiskAreaPaths.DataRoot, "HostState", "installer-hosts.json");

        public HostDriver Driver(string name) =>
            Drivers.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        public HostAdapter Adapter(string serviceName) =>
            Adapters.FirstOrDefault(a => string.Equals(a.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));

        public HostService Service(string name) =>
            Services.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public static HostState Load()
        {
            return Update(state => state);
        }

        /// <summary>
        /// Runs change on the current state under an exclusive lock (the tools run in parallel
        /// processes) and saves the result.
        /// </summary>
        public static T Update<T>(Func<HostState, T> change)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using var file = OpenLocked();
            var reader = new StreamReader(file);
            var text = reader.ReadToEnd();
            var state = string.IsNullOrWhiteSpace(text) ? new HostState() : JsonConvert.DeserializeObject<HostState>(text);
            var result = change(state);
            file.SetLength(0);
            var writer = new StreamWriter(file);
            writer.Write(JsonConvert.SerializeObject(state, Formatting.Indented));
            writer.Flush();
            return result;
        }

        private static FileStream OpenLocked()
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (attempt < 500)
                {
                    Thread.Sleep(20);
                }
            }
        }
    }
}
