// Stand-in for the Windows machine's network adapter state and route table (what WMI, netsh, ipconfig and route
// read and change):
// a JSON file in BRABEZA_NETSTATE_DIR (default <temp>/brabeza-netstate), seeded from /sys/class/net.
// Static DNS servers live where Windows keeps them, in the (Mono) registry value
// HKLM\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\<SettingID>\NameServer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace WinNetTools
{
    public class AdapterState
    {
        public string SettingID { get; set; }
        public uint InterfaceIndex { get; set; }
        public string ServiceName { get; set; }
        public string Description { get; set; }
        public string InterfaceAlias { get; set; }
        public bool IPEnabled { get; set; } = true;
        public bool NetEnabled { get; set; } = true;
        public int? Metric { get; set; }
        public string[] DhcpNameServers { get; set; } = new string[0];

        [JsonIgnore]
        public string[] StaticNameServers
        {
            get
            {
                var value = Registry.GetValue(NetState.InterfaceKey(SettingID), "NameServer", null) as string;
                return string.IsNullOrEmpty(value) ? new string[0] : value.Split(',');
            }
            set { Registry.SetValue(NetState.InterfaceKey(SettingID), "NameServer", string.Join(",", value)); }
        }
    }

    public class RouteState
    {
        public string Destination { get; set; }
        public string Mask { get; set; }
        public string Gateway { get; set; }
        public bool Persistent { get; set; }
    }

    public class NetState
    {
        public List<AdapterState> Adapters { get; set; } = new List<AdapterState>();
        public Dictionary<string, string> TcpGlobal { get; set; } = new Dictionary<string, string>();
        public int DnsCacheFlushes { get; set; }
        public List<RouteState> Routes { get; set; } = new List<RouteState>();

        public static string Dir
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("BRABEZA_NETSTATE_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "brabeza-netstate") : dir;
            }
        }

        static string FilePath => Path.Combine(Dir, "adapters.json");

        public static string InterfaceKey(string settingId) =>
            @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\" + settingId;

        public static NetState Load()
        {
            using (Lock())
                return LoadUnlocked();
        }

        static NetState LoadUnlocked()
        {
            if (File.Exists(FilePath))
                return JsonConvert.DeserializeObject<NetState>(File.ReadAllText(FilePath));
            var state = new NetState { Adapters = SeedFromSystem() };
            state.SaveUnlocked();
            return state;
        }

        /// <summary>Reads, changes and writes the state as one step, so tools running at once don't lose changes.</summary>
        public static T Update<T>(Func<NetState, T> change)
        {
            using (Lock())
            {
                var state = LoadUnlocked();
                var result = change(state);
                state.SaveUnlocked();
                return result;
            }
        }

        void SaveUnlocked()
        {
            Directory.CreateDirectory(Dir);
            var temp = FilePath + "." + Guid.NewGuid().ToString("N");
            File.WriteAllText(temp, JsonConvert.SerializeObject(this, Formatting.Indented));
            // One rename: a reader finds the old or the new file, never none.
            if (File.Exists(FilePath))
                File.Replace(temp, FilePath, null);
            else
                File.Move(temp, FilePath);
        }

        /// <summary>A lock file created exclusively (O_EXCL), shared by every process; a stale one is broken after 10 s.</summary>
        static IDisposable Lock()
        {
            Directory.CreateDirectory(Dir);
            var path = Path.Combine(Dir, "adapters.lock");
            var started = DateTime.UtcNow;
            while (true)
            {
                try
                {
                    return new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    if (DateTime.UtcNow - started > TimeSpan.FromSeconds(10))
                    {
                        File.Delete(path);
                        started = DateTime.UtcNow;
                    }
                    System.Threading.Thread.Sleep(20);
                }
            }
        }

        /// <summary>Finds an adapter the way netsh's name= does: by interface index or by alias.</summary>
        public AdapterState Find(string name) =>
            Adapters.FirstOrDefault(a => a.InterfaceIndex.ToString() == name || string.Equals(a.InterfaceAlias, name, StringComparison.OrdinalIgnoreCase));

        static List<AdapterState> SeedFromSystem()
        {
            const string net = "/sys/class/net";
            var dhcpDns = File.Exists("/etc/resolv.conf")
                ? File.ReadAllLines("/etc/resolv.conf").Where(l => l.StartsWith("nameserver")).Select(l => l.Substring(10).Trim()).ToArray()
                : new string[0];
            if (!Directory.Exists(net))
                return new List<AdapterState>();
            return Directory.GetDirectories(net).Select(Path.GetFileName).Where(n => n != "lo").OrderBy(n => n).Select(n =>
            {
                // SettingID is the Linux interface name, not the braced GUID that Windows uses.
                return new AdapterState
                {
                    SettingID = n,
                    InterfaceIndex = uint.Parse(File.ReadAllText(Path.Combine(net, n, "ifindex")).Trim()),
                    ServiceName = File.Exists(Path.Combine(net, n, "tun_flags")) ? "tun" : n,
                    Description = n,
                    InterfaceAlias = n,
                    DhcpNameServers = dhcpDns
                };
            }).ToList();
        }
    }
}
