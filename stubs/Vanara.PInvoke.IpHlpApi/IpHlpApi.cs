// Stand-in for Vanara.PInvoke.IpHlpApi (the Windows IP helper API): route, unicast address and interface tables
// kept in memory, seeded from this machine's interfaces, so the callers' add/delete/read sequences behave as on Windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using static Vanara.PInvoke.Ws2_32;

namespace Vanara.PInvoke
{
    public static class IpHlpApi
    {
        private const uint ErrorNotFound = 1168;
        private const uint ErrorObjectAlreadyExists = 5010;
        private static readonly object _lock = new object();
        /// <summary>
        /// Starts empty and holds only routes added through this class, so GetIpForwardTable2 never
        /// lists the machine's own routes, unlike the Windows call, which reads the system routing
        /// table.
        /// </summary>
        private static readonly List<MIB_IPFORWARD_ROW2> _routes = new List<MIB_IPFORWARD_ROW2>();
        private static readonly Dictionary<ulong, MIB_IPINTERFACE_ROW> _interfaces = new Dictionary<ulong, MIB_IPINTERFACE_ROW>();
        private static List<MIB_UNICASTIPADDRESS_ROW> _unicastAddresses;

        /// <summary>
        /// Interface identifier. Here, as the stand-in's rule, NetLuidIndex (bits 24..47) carries the interface index.
        /// </summary>
        public struct NET_LUID : IEquatable<NET_LUID>
        {
            public ulong Value;

            public uint NetLuidIndex => (uint)((Value >> 24) & 0xFFFFFF);

            public static NET_LUID FromIndex(uint index, ushort ifType) => new NET_LUID { Value = ((ulong)ifType << 48) | ((ulong)index << 24) };

            public bool Equals(NET_LUID other) => Value == other.Value;

            public override bool Equals(object obj) => obj is NET_LUID other && Equals(other);

            public override int GetHashCode() => Value.GetHashCode();
        }

        public enum MIB_IPFORWARD_PROTO
        {
            MIB_IPPROTO_OTHER = 1,
            MIB_IPPROTO_LOCAL = 2,
            MIB_IPPROTO_NETMGMT = 3,
        }

        public enum NL_DAD_STATE
        {
            IpDadStateInvalid = 0,
            IpDadStateTentative = 1,
            IpDadStateDuplicate = 2,
            IpDadStateDeprecated = 3,
            IpDadStatePreferred = 4,
        }

        public struct IP_ADDRESS_PREFIX
        {
            public SOCKADDR_INET Prefix;
            public byte PrefixLength;
        }

        public struct MIB_IPFORWARD_ROW2
        {
            public NET_LUID InterfaceLuid;
            public uint InterfaceIndex;
            public IP_ADDRESS_PREFIX DestinationPrefix;
            public SOCKADDR_INET NextHop;
            public MIB_IPFORWARD_PROTO Protocol;
            public uint Metric;
        }

        public struct MIB_IPFORWARD_TABLE2
        {
            public uint NumEntries;
            public MIB_IPFORWARD_ROW2[] Table;
        }

        public struct MIB_UNICASTIPADDRESS_ROW
        {
            public SOCKADDR_INET Address;
            public NET_LUID InterfaceLuid;
            public uint InterfaceIndex;
            public byte OnLinkPrefixLength;
            public NL_DAD_STATE DadState;
        }

        public struct MIB_IPINTERFACE_ROW
        {
            public ADDRESS_FAMILY Family;
            public NET_LUID InterfaceLuid;
            public uint InterfaceIndex;
            public bool ForwardingEnabled;
            public bool UseAutomaticMetric;
            public uint Metric;
            public uint NlMtu;
            public uint SitePrefixLength;
        }

        public static Win32Error GetIpForwardTable2(ADDRESS_FAMILY family, out MIB_IPFORWARD_TABLE2 table)
        {
            lock (_lock)
            {
                var rows = _routes.Where(r => family == ADDRESS_FAMILY.AF_UNSPEC || r.DestinationPrefix.Prefix.si_family == family).ToArray();
                table = new MIB_IPFORWARD_TABLE2 { NumEntries = (uint)rows.Length, Table = rows };
                return Result(0);
            }
        }

        public static void InitializeIpForwardEntry(out MIB_IPFORWARD_ROW2 row)
        {
            row = new MIB_IPFORWARD_ROW2 { Protocol = MIB_IPFORWARD_PROTO.MIB_IPPROTO_NETMGMT, Metric = uint.MaxValue };
        }

        public static Win32Error CreateIpForwardEntry2(ref MIB_IPFORWARD_ROW2 row)
        {
            lock (_lock)
            {
                var key = row;
                if (_routes.Any(r => SameRoute(r, key)))
                {
                    return Result(ErrorObjectAlreadyExists);
                }

                row.InterfaceIndex = row.InterfaceLuid.NetLuidIndex;
                // The route is only recorded in memory, and the machine's routing table is not
                // changed, unlike on Windows.
                _routes.Add(row);
                return Result(0);
            }
        }

        public static Win32Error DeleteIpForwardEntry2(ref MIB_IPFORWARD_ROW2 row)
        {
            lock (_lock)
            {
                var key = row;
                return Result(_routes.RemoveAll(r => SameRoute(r, key)) > 0 ? 0 : ErrorNotFound);
            }
        }

        public static Win32Error ConvertInterfaceLuidToIndex(NET_LUID luid, out uint index)
        {
            index = luid.NetLuidIndex;
            var known = index;
            return Result(HostInterfaces().Any(n => IndexOf(n) == known) ? 0 : ErrorNotFound);
        }

        public static void InitializeUnicastIpAddressEntry(out MIB_UNICASTIPADDRESS_ROW row)
        {
            row = new MIB_UNICASTIPADDRESS_ROW { DadState = NL_DAD_STATE.IpDadStateInvalid, OnLinkPrefixLength = 255 };
            row.Address.si_family = ADDRESS_FAMILY.AF_INET;
        }

        public static Win32Error CreateUnicastIpAddressEntry(ref MIB_UNICASTIPADDRESS_ROW row)
        {
            lock (_lock)
            {
                var key = row;
                // Callers read the interface's addresses from the host's list and delete those before adding; that list
                // can't show one added here, so such an address counts as taken away and is replaced, as it would be.
                if (HostLists(key))
                {
                    return Result(ErrorObjectAlreadyExists);
                }

                row.InterfaceIndex = row.InterfaceLuid.NetLuidIndex;
                // The address is only recorded here, and no interface of the machine gains it, so
                // HostLists keeps reporting what the host had.
                UnicastAddresses().RemoveAll(a => SameAddress(a, key));
                _unicastAddresses.Add(row);
                return Result(0);
            }
        }

        public static Win32Error DeleteUnicastIpAddressEntry(ref MIB_UNICASTIPADDRESS_ROW row)
        {
            lock (_lock)
            {
                var key = row;
                // An address the host still lists on the interface is there to delete, as for the real API.
                var removed = UnicastAddresses().RemoveAll(a => SameAddress(a, key)) > 0;
                // A host-listed address gives success but stays on the machine, so deleting it
                // again succeeds again, where Windows would return ERROR_NOT_FOUND.
                return Result(removed || HostLists(key) ? 0 : ErrorNotFound);
            }
        }

        public static void InitializeIpInterfaceEntry(out MIB_IPINTERFACE_ROW row)
        {
            row = new MIB_IPINTERFACE_ROW { UseAutomaticMetric = true };
        }

        public static Win32Error GetIpInterfaceEntry(ref MIB_IPINTERFACE_ROW row)
        {
            lock (_lock)
            {
                // Family is ignored here, though Windows needs it set to AF_INET or AF_INET6. A
                // row saved by SetIpInterfaceEntry comes back exactly as given.
                if (_interfaces.TryGetValue(row.InterfaceLuid.Value, out var stored))
                {
                    row = stored;
                    return Result(0);
                }

                var index = row.InterfaceLuid.NetLuidIndex;
                var host = HostInterfaces().FirstOrDefault(n => IndexOf(n) == index);
                if (host == null)
                {
                    return Result(ErrorNotFound);
                }

                row.InterfaceIndex = index;
                // Only NlMtu comes from the host, and Metric and the other fields stay as the
                // caller passed them, unlike Windows, which fills in live values.
                row.NlMtu = (uint)Math.Max(0, host.GetIPProperties().GetIPv4Properties()?.Mtu ?? 1500);
                row.UseAutomaticMetric = true;
                return Result(0);
            }
        }

        public static Win32Error SetIpInterfaceEntry(ref MIB_IPINTERFACE_ROW row)
        {
            lock (_lock)
            {
                var index = row.InterfaceLuid.NetLuidIndex;
                if (HostInterfaces().All(n => IndexOf(n) != index))
                {
                    return Result(ErrorNotFound);
                }

                // Stored only for GetIpInterfaceEntry to return, so no metric or MTU reaches the
                // machine, unlike Windows.
                _interfaces[row.InterfaceLuid.Value] = row;
                return Result(0);
            }
        }

        private static List<MIB_UNICASTIPADDRESS_ROW> UnicastAddresses()
        {
            if (_unicastAddresses == null)
            {
                // Seeded from the machine's own IPv4 addresses, as the real table would list them.
                _unicastAddresses = new List<MIB_UNICASTIPADDRESS_ROW>();
                foreach (var networkInterface in HostInterfaces())
                {
                    var index = IndexOf(networkInterface);
                    foreach (var unicast in networkInterface.GetIPProperties().UnicastAddresses.Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork))
                    {
                        var row = new MIB_UNICASTIPADDRESS_ROW
                        {
                            InterfaceLuid = NET_LUID.FromIndex(index, (ushort)networkInterface.NetworkInterfaceType),
                            InterfaceIndex = index,
                            OnLinkPrefixLength = (byte)unicast.PrefixLength,
                            DadState = NL_DAD_STATE.IpDadStatePreferred,
                        };
                        row.Address.si_family = ADDRESS_FAMILY.AF_INET;
                        row.Address.Ipv4.sin_family = ADDRESS_FAMILY.AF_INET;
                        row.Address.Ipv4.sin_addr = new IN_ADDR(unicast.Address.GetAddressBytes());
                        _unicastAddresses.Add(row);
                    }
                }
            }

            return _unicastAddresses;
        }

        private static NetworkInterface[] HostInterfaces() => NetworkInterface.GetAllNetworkInterfaces();

        private static bool HostLists(MIB_UNICASTIPADDRESS_ROW row) =>
            HostInterfaces().Where(n => IndexOf(n) == row.InterfaceLuid.NetLuidIndex).SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork &&
                          new IN_ADDR(u.Address.GetAddressBytes()).S_addr == row.Address.Ipv4.sin_addr.S_addr);

        private static uint IndexOf(NetworkInterface networkInterface) => (uint)(networkInterface.GetIPProperties().GetIPv4Properties()?.Index ?? -1);

        /// <summary>
        /// Only the IPv4 fields are compared, so rows with the same interface, prefix length and
        /// IPv4 fields count as one route, IPv6 ones included.
        /// </summary>
        private static bool SameRoute(MIB_IPFORWARD_ROW2 a, MIB_IPFORWARD_ROW2 b) =>
            a.InterfaceLuid.NetLuidIndex == b.InterfaceLuid.NetLuidIndex &&
            a.DestinationPrefix.Prefix.Ipv4.sin_addr.S_addr == b.DestinationPrefix.Prefix.Ipv4.sin_addr.S_addr &&
            a.DestinationPrefix.PrefixLength == b.DestinationPrefix.PrefixLength &&
            a.NextHop.Ipv4.sin_addr.S_addr == b.NextHop.Ipv4.sin_addr.S_addr;

        private static bool SameAddress(MIB_UNICASTIPADDRESS_ROW a, MIB_UNICASTIPADDRESS_ROW b) =>
            a.InterfaceLuid.NetLuidIndex == b.InterfaceLuid.NetLuidIndex &&
            a.Address.Ipv4.sin_addr.S_addr == b.Address.Ipv4.sin_addr.S_addr;

        /// <summary>The IP helper functions return their error; callers here also read it back as the last error.</summary>
        private static Win32Error Result(uint code)
        {
            Marshal.SetLastPInvokeError((int)code);
            return new Win32Error(code);
        }
    }
}
