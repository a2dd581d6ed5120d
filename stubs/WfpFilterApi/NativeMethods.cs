// Stand-in for the native WFP filter wrapper DLL (the Windows Filtering Platform) that FilterManager and
// PkfDriverManager call: keeps a filter table with handles and a last-error value, as the native calls would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BrabeZa.SystemService.Implementation.Services
{
    public static class NativeMethods
    {
        public const int ErrorSuccess = 0;
        public const int ErrorInvalidParameter = 87;
        /// <summary>FWP_E_FILTER_NOT_FOUND.</summary>
        public const int FilterNotFound = unchecked((int)0x80320003);

        public enum FilterAction { Block, Permit }

        public sealed class Filter
        {
            public int Handle { get; set; }
            public string Provider { get; set; }
            public string Name { get; set; }
            public FilterAction Action { get; set; }
            public int Weight { get; set; }
            public string Condition { get; set; }

            public override string ToString() =>
                $"Filter {Handle} [{Provider}] {Name}: {Action} weight {Weight}{(Condition == null ? "" : " where " + Condition)}";
        }

        private const string Provider = "BrabeZa";
        private const string PkfProvider = "BrabeZa PKF";

        private static readonly object Sync = new object();
        private static readonly Dictionary<int, Filter> Table = new Dictionary<int, Filter>();
        private static int _nextHandle = 1;
        private static int _lastError;

        public static int GetLastFilterApiError()
        {
            lock (Sync)
            {
                return _lastError;
            }
        }

        public static int AddBlockAllFilter() => Add(Provider, "Block all", FilterAction.Block, 0, null);

        public static int AddBlockAllDnsFilter() => Add(Provider, "Block all DNS", FilterAction.Block, 1, "remote port 53");

        public static int AddAllowTunnelFilter(string adapterId) =>
            string.IsNullOrWhiteSpace(adapterId)
                ? Fail()
                : Add(Provider, "Allow tunnel", FilterAction.Permit, 10, "interface " + adapterId);

        public static int AddAllowDnsServerFilter(string ip) =>
            !IPAddress.TryParse(ip, out var address)
                ? Fail()
                : Add(Provider, "Allow DNS server", FilterAction.Permit, 12, $"remote {address}:53");

        public static int AddAllowDnsForInterfaceFilter(string adapterId) =>
            string.IsNullOrWhiteSpace(adapterId)
                ? Fail()
                : Add(Provider, "Allow DNS on interface", FilterAction.Permit, 12, $"interface {adapterId} remote port 53");

        public static int AddAllowDnsFilter() => Add(Provider, "Allow DNS", FilterAction.Permit, 12, "remote port 53");

        public static int AddAllowLoopbackFilter() => Add(Provider, "Allow loopback", FilterAction.Permit, 10, "interface loopback");

        public static int AddAllowOutboundDhcpFilter() =>
            Add(Provider, "Allow outbound DHCP", FilterAction.Permit, 10, "outbound udp local port 68 remote port 67");

        public static int AddAllowSpecificFilter(string ip, int port, int protocol) =>
            !IPAddress.TryParse(ip, out var address)
                ? Fail()
                : Add(Provider, "Allow specific", FilterAction.Permit, 10,
                    $"remote {address}" + (port == 0 ? "" : ":" + port) + (protocol == 0 ? "" : " protocol " + protocol));

        public static int AddAllowSpecificProtocolFilter(int protocol, string srcIp, int srcPort, string dstIp, int dstPort) =>
            !IPAddress.TryParse(srcIp, out var src) || !IPAddress.TryParse(dstIp, out var dst) || !Enum.IsDefined(typeof(ProtocolType), protocol)
                ? Fail()
                : Add(Provider, "Allow specific protocol", FilterAction.Permit, 10,
                    $"{(ProtocolType)protocol} {src}:{srcPort} -> {dst}:{dstPort}");

        public static int AddAllowApiAccessFilter(string ip, int addressFamily, int protocol, int port) =>
            !IPAddress.TryParse(ip, out var address) || (int)address.AddressFamily != addressFamily
                ? Fail()
                : Add(Provider, "Allow API access", FilterAction.Permit, 10, $"local {address}:{port}");

        /// <summary>ip and mask are IPv4 values with the first octet in the high byte.</summary>
        public static int AddAllowSubnet(int ip, int mask)
        {
            // A mask must be contiguous ones followed by zeros.
            var inverted = ~(uint)mask;
            if ((inverted & (inverted + 1)) != 0)
            {
                return Fail();
            }

            return Add(Provider, "Allow subnet", FilterAction.Permit, 10, $"remote {ToAddress(ip)}/{ToAddress(mask)}");
        }

        public static bool RemoveFilter(int handle)
        {
            lock (Sync)
            {
                if (!Table.Remove(handle))
                {
                    _lastError = FilterNotFound;
                    return false;
                }

                _lastError = ErrorSuccess;
                return true;
            }
        }

        public static bool RemoveAllFilters() => RemoveProviderFilters(Provider);

        /// <summary>
        /// No method here adds filters under the PKF provider, so this removes nothing and still
        /// reports success.
        /// </summary>
        public static bool PkfRemoveAllFilters() => RemoveProviderFilters(PkfProvider);

        /// <summary>Lists block filters of other providers than ours, which would drop our traffic.</summary>
        public static string GetInterferingFilterLogs()
        {
            lock (Sync)
            {
                _lastError = ErrorSuccess;
                var builder = new StringBuilder();
                // Every Add here uses the BrabeZa provider, so this table never holds another
                // provider's block filter and the text is always empty. Filters set by other
                // software on the machine are not seen.
                foreach (var filter in Table.Values.Where(x => x.Provider != Provider && x.Action == FilterAction.Block))
                {
                    builder.AppendLine(filter.ToString());
                }

                return builder.ToString();
            }
        }

        /// <summary>A copy of the filter table, in handle order.</summary>
        public static IReadOnlyList<Filter> GetFilters()
        {
            lock (Sync)
            {
                return Table.Values.OrderBy(x => x.Handle).ToList();
            }
        }

        private static bool RemoveProviderFilters(string provider)
        {
            lock (Sync)
            {
                foreach (var handle in Table.Values.Where(x => x.Provider == provider).Select(x => x.Handle).ToList())
                {
                    Table.Remove(handle);
                }

                _lastError = ErrorSuccess;
                return true;
            }
        }

        private static int Add(string provider, string name, FilterAction action, int weight, string condition)
        {
            lock (Sync)
            {
                // Filters are only entries in this table and block or permit no traffic, unlike
                // WFP filters. Handles count up from 1 for the life of the process.
                var handle = _nextHandle++;
                Table[handle] = new Filter
                {
                    Handle = handle, Provider = provider, Name = name, Action = action, Weight = weight, Condition = condition
                };
                _lastError = ErrorSuccess;
                return handle;
            }
        }

        private static int Fail()
        {
            lock (Sync)
            {
                _lastError = ErrorInvalidParameter;
                return 0;
            }
        }

        private static string ToAddress(int value) =>
            new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }).ToString();
    }
}
