// Stand-in for NetworkInteropService, the class over iphlpapi (GetIpForwardTable, CreateIpForwardEntry,
// DeleteIpForwardEntry, SetIpInterfaceEntry): keeps its own IPv4 route table, seeded from this machine's
// /proc/net/route (or the file named by BRABEZA_ROUTE_TABLE), and adds and deletes rows as iphlpapi would.
// When the BRABEZA_ROUTE_TABLE file changes, its rows are read again and the change is raised where the host
// raises it: System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;

namespace BrabeZa.Common.Networking
{
    public class NetworkInteropService : INetworkInteropService
    {
        public const string RouteTableVariable = "BRABEZA_ROUTE_TABLE";

        private sealed class Row
        {
            public uint Destination;
            public uint Mask;
            public uint NextHop;
            public uint InterfaceIndex;
            public uint Metric;
        }

        private readonly object _sync = new object();
        private readonly List<Row> _routes = new List<Row>();
        private readonly Dictionary<uint, uint> _interfaceMetrics = new Dictionary<uint, uint>();
        private NetworkInterface[] _interfaces;
        private List<Row> _fileRoutes = new List<Row>();
        private FileSystemWatcher _watcher;

        public NetworkInteropService()
        {
            var path = Environment.GetEnvironmentVariable(RouteTableVariable);
            if (string.IsNullOrEmpty(path))
            {
                path = "/proc/net/route";
            }

            if (File.Exists(path))
            {
                LoadRoutes(File.ReadAllLines(path));
            }

            if (File.Exists(path) && path != "/proc/net/route")
            {
                _watcher = new FileSystemWatcher(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileName(path));
                _watcher.Changed += (_, _) => ReloadRoutes(path);
                _watcher.Created += (_, _) => ReloadRoutes(path);
                _watcher.Renamed += (_, _) => ReloadRoutes(path);
                _watcher.EnableRaisingEvents = true;
            }
        }

        public RouteInformation GetLowestMetricRoute()
        {
            var row = LowestMetricDefaultRow();
            return row == null
                ? null
                : new RouteInformation(ToAddress(row.Destination).ToString(), ToAddress(row.Mask).ToString(),
                    ToAddress(row.NextHop).ToString(), row.InterfaceIndex, row.Metric);
        }

        public MIB_IPFORWARDROW? GetLowestMetricDefaultRoute()
        {
            var row = LowestMetricDefaultRow();
            if (row == null)
            {
                return null;
            }

            // Only these five fields are set; the rest, such as dwForwardType and dwForwardProto,
            // stay zero here, whereas rows from GetIpForwardTable carry them.
            return new MIB_IPFORWARDROW
            {
                dwForwardDest = row.Destination,
                dwForwardMask = row.Mask,
                dwForwardNextHop = row.NextHop,
                dwForwardIfIndex = row.InterfaceIndex,
                dwForwardMetric1 = row.Metric,
            };
        }

        public bool AddRoute(RouteInformation route)
        {
            if (!TryParseRoute(route, out var row))
            {
                return false;
            }

            lock (_sync)
            {
                // CreateIpForwardEntry fails with ERROR_OBJECT_ALREADY_EXISTS for a row already in the table.
                if (_routes.Any(x => Same(x, row)))
                {
                    return false;
                }

                _routes.Add(row);
                return true;
            }
        }

        public bool DeleteRoute(RouteInformation route)
        {
            if (!TryParseRoute(route, out var row))
            {
                return false;
            }

            lock (_sync)
            {
                // DeleteIpForwardEntry fails with ERROR_NOT_FOUND when no such row exists.
                return _routes.RemoveAll(x => Same(x, row)) > 0;
            }
        }

        public bool SetMetricToInterface(uint interfaceIndex, uint metric)
        {
            if (!GetAllNetworkInterfaces(false).Any(x => IndexOf(x) == interfaceIndex))
            {
                return false;
            }

            lock (_sync)
            {
                // The stored metric is never read by LowestMetricDefaultRow or by any route here,
                // whereas Windows ranks routes by the route metric plus the interface metric.
                _interfaceMetrics[interfaceIndex] = metric;
                return true;
            }
        }

        public NetworkInterface[] GetAllNetworkInterfaces(bool reloadInterface)
        {
            lock (_sync)
            {
                if (reloadInterface || _interfaces == null)
                {
                    _interfaces = NetworkInterface.GetAllNetworkInterfaces();
                }

                return _interfaces;
            }
        }

        /// <summary>The route table as "destination/mask via next-hop if index metric" lines.</summary>
        public IReadOnlyList<string> DumpRoutes()
        {
            lock (_sync)
            {
                return _routes.Select(x =>
                        $"{ToAddress(x.Destination)}/{ToAddress(x.Mask)} via {ToAddress(x.NextHop)} if {x.InterfaceIndex} metric {x.Metric}")
                    .ToList();
            }
        }

        private Row LowestMetricDefaultRow()
        {
            lock (_sync)
            {
                return _routes.Where(x => x.Destination == 0 && x.Mask == 0).OrderBy(x => x.Metric).FirstOrDefault();
            }
        }

        /// <summary>The host's rows replace those of the file's earlier reading; rows added through AddRoute stay.</summary>
        private void ReloadRoutes(string path)
        {
            try
            {
                lock (_sync)
                {
                    _routes.RemoveAll(_fileRoutes.Contains);
                    _fileRoutes = new List<Row>();
                    LoadRoutes(File.ReadAllLines(path));
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException)
            {
                // Read again at the next event of the same write.
                return;
            }

            // A changed route table is a network change on Windows: raise it where NetworkChange's subscribers get it.
            typeof(NetworkChange).GetMethod("OnAddressChanged", BindingFlags.Static | BindingFlags.NonPublic)?.Invoke(null, null);
        }

        private void LoadRoutes(string[] lines)
        {
            // Iface Destination Gateway Flags RefCnt Use Metric Mask ...; addresses are hex in network byte order,
            // the same layout as MIB_IPFORWARDROW's DWORDs.
            foreach (var line in lines.Skip(1))
            {
                var fields = line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 8)
                {
                    continue;
                }

                var iface = GetAllNetworkInterfaces(false).FirstOrDefault(x => x.Name == fields[0]);
                _fileRoutes.Add(new Row
                {
                    Destination = Convert.ToUInt32(fields[1], 16),
                    NextHop = Convert.ToUInt32(fields[2], 16),
                    Metric = uint.Parse(fields[6]),
                    Mask = Convert.ToUInt32(fields[7], 16),
                    InterfaceIndex = iface == null ? 0 : IndexOf(iface),
                });
            }

            _routes.AddRange(_fileRoutes);
        }

        private bool TryParseRoute(RouteInformation route, out Row row)
        {
            row = null;
            if (route == null
                || !IPAddress.TryParse(route.Destination, out var destination)
                || !IPAddress.TryParse(route.Mask, out var mask)
                || route.GatewayIp == null)
            {
                return false;
            }

            row = new Row
            {
                Destination = ToUInt(destination),
                Mask = ToUInt(mask),
                NextHop = ToUInt(route.GatewayIp),
                InterfaceIndex = route.InterfaceIndex,
                Metric = route.Metric,
            };
            // CreateIpForwardEntry rejects a destination with bits outside its mask.
            return (row.Destination & ~row.Mask) == 0;
        }

        private static bool Same(Row a, Row b) =>
            a.Destination == b.Destination && a.Mask == b.Mask && a.NextHop == b.NextHop;

        private static uint IndexOf(NetworkInterface networkInterface)
        {
            try
            {
                return (uint)networkInterface.GetIPProperties().GetIPv4Properties().Index;
            }
            catch (NetworkInformationException)
            {
                return 0;
            }
        }

        private static uint ToUInt(IPAddress address) => BitConverter.ToUInt32(address.GetAddressBytes(), 0);

        private static IPAddress ToAddress(uint value) => new IPAddress(BitConverter.GetBytes(value));
    }
}
