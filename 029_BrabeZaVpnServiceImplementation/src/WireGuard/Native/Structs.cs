/*
 * Defines managed copies of the native WireGuard interface, peer and allowed-IP structures, and of
 * the socket address types they contain. Explicit layouts and fixed sizes let them be marshalled
 * byte for byte. IN6_ADDR and ToEndpoint convert between .NET IPAddress values and the raw address
 * and port fields, keeping the bytes in network order. Win32Response holds the outcome of a native
 * call: its constructor records the thread's last Win32 error, and the generic form adds a result
 * value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using Vanara.PInvoke;

namespace BrabeZa.VpnService.Implementation.WireGuard.Native;

public static class Structs
{
    internal const int WireGuardKeyLength = 32;

    internal const string WireGuardNetworkAdapterName = "BrabeZa WireGuard Tunnel";

    internal const string WireGuardDriverName = "BrabeZa WireGuard";

    internal static Guid WireGuardAdapterGuid = Guid.Parse("225e553c-e954-4362-b324-4182202100d3");

    /// <summary>
    /// Stores the 16 address bytes as four uints. GetBytes and ToUInt32 use the same machine byte
    /// order, so the bytes sit in memory exactly as GetAddressBytes returns them, which is network
    /// order.
    /// </summary>
    public struct IN6_ADDR
    {
        private uint _addrA;

        private uint _addrB;
        private uint _addrC;
        private uint _addrD;

        public IPAddress Address
        {
            get
            {
                var a = BitConverter.GetBytes(_addrA);
                var b = BitConverter.GetBytes(_addrB);
                var c = BitConverter.GetBytes(_addrC);
                var d = BitConverter.GetBytes(_addrD);
                var address = new[] { a[0], a[1], a[2], a[3], b[0], b[1], b[2], b[3], c[0], c[1], c[2], c[3], d[0], d[1], d[2], d[3] };
                return new IPAddress(address);
            }
            set
            {
                var b = value.GetAddressBytes();
                // Only IPv6 addresses are accepted. An IPv4 address gives 4 bytes and is rejected
                // here.
                if (b.Length != 16)
                {
                    throw new ArgumentException("Not a valid IPV6 address.", nameof(value.Address));
                }

                _addrA = BitConverter.ToUInt32(b, 0);
                _addrB = BitConverter.ToUInt32(b, 4);
                _addrC = BitConverter.ToUInt32(b, 8);
                _addrD = BitConverter.ToUInt32(b, 12);
            }
        }
    }

    /// <summary>
    /// Each value is a separate bit, so values are combined with OR; for example HAS_PRIVATE_KEY |
    /// HAS_LISTEN_PORT is 6.
    /// </summary>
    [Flags]
    public enum WIREGUARD_INTERFACE_FLAG
    {
        WIREGUARD_INTERFACE_DEFAULT = 0,
        WIREGUARD_INTERFACE_HAS_PUBLIC_KEY = 1,
        WIREGUARD_INTERFACE_HAS_PRIVATE_KEY = 2,
        WIREGUARD_INTERFACE_HAS_LISTEN_PORT = 4,
        WIREGUARD_INTERFACE_REPLACE_PEERS = 8,
    }

    [Flags]
    public enum WIREGUARD_PEER_FLAG
    {
        WIREGUARD_PEER_DEFAULT = 0,
        WIREGUARD_PEER_HAS_PUBLIC_KEY = 1,
        WIREGUARD_PEER_HAS_PRESHARED_KEY = 2,
        WIREGUARD_PEER_HAS_PERSISTENT_KEEPALIVE = 4,
        WIREGUARD_PEER_HAS_ENDPOINT = 8,
        WIREGUARD_PEER_REPLACE_ALLOWED_IPS = 32,
        WIREGUARD_PEER_REMOVE = 64,
        WIREGUARD_PEER_UPDATE_ONLY = 128,
    }

    public enum WIREGUARD_LOGGER_LEVEL : uint
    {
        WIREGUARD_LOG_INFO,
        WIREGUARD_LOG_WARN,
        WIREGUARD_LOG_ERR,
    }

    public enum WIREGUARD_ADAPTER_LOGGER_LEVEL : uint
    {
        WIREGUARD_ADAPTER_LOG_OFF,
        WIREGUARD_ADAPTER_LOG_ON,
        WIREGUARD_ADAPTER_LOG_ON_WITH_PREFIX,
    }

    public enum WIREGUARD_ADAPTER_STATE
    {
        WIREGUARD_ADAPTER_STATE_DOWN = 0,
        WIREGUARD_ADAPTER_STATE_UP = 1,
    }

    public enum ADDRESS_FAMILY : ushort
    {
        AF_UNSPEC = 0,
        AF_INET = 2,
        AF_INET6 = 23,
    }

    public struct SOCKADDR_IN
    {
        public ADDRESS_FAMILY sin_family;

        public ushort sin_port;

        public Vanara.PInvoke.Ws2_32.IN_ADDR sin_addr;
    }

    public struct SOCKADDR_IN6
    {
        public ADDRESS_FAMILY sin6_family;
        public ushort sin6_port;
        public uint sin6_flowinfo;
        public IN6_ADDR sin6_addr;
        public uint sin6_scope_id;
    }

    /// <summary>
    /// All three fields start at offset 0. si_family therefore reads the family of whichever
    /// variant was written, which tells a reader which variant is valid.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SOCKADDR_INET
    {
        [FieldOffset(0)]
        [MarshalAs(UnmanagedType.Struct)]
        public SOCKADDR_IN Ipv4;

        [FieldOffset(0)]
        [MarshalAs(UnmanagedType.Struct)]
        public SOCKADDR_IN6 Ipv6;

        [FieldOffset(0)]
        public ADDRESS_FAMILY si_family;
    }

    /// <summary>
    /// PrivateKey starts at byte 6, directly after ListenPort. PeersCount is aligned to offset 72,
    /// so the fields end at byte 76, and Size fixes the marshalled length at 80.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, Size = 80)]
    public struct WIREGUARD_INTERFACE
    {
        public WIREGUARD_INTERFACE_FLAG Flags;
        public ushort ListenPort;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] PrivateKey; // KEY_LENGTH
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] PublicKey; // KEY_LENGTH
        public uint PeersCount;
    }

    /// <summary>
    /// Endpoint is a 28-byte union at offset 76, and the three ulong counters are at 104, 112 and
    /// 120. AllowedIPsCount ends at 132, and Size rounds the struct up to 136.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, Size = 136)]
    public struct WIREGUARD_PEER
    {
        public WIREGUARD_PEER_FLAG Flags;
        public uint Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[]? PublicKey; // KEY_LENGTH
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[]? PresharedKey; // KEY_LENGTH
        public uint PersistentKeepalive;
        public SOCKADDR_INET Endpoint;
        public ulong TxBytes;
        public ulong RxBytes;
        public ulong LastHandshake;
        public uint AllowedIPsCount;

        /// <summary>
        /// Turns a host and port into a SOCKADDR_INET, filling the IPv4 or the IPv6 variant
        /// according to the family of the address.
        /// </summary>
        public static SOCKADDR_INET ToEndpoint(string host, uint port)
        {
            try
            {
                if (!IPAddress.TryParse(host, out var ipAddress))
                {
                    // A host that is not an IP literal is resolved through DNS, and the first IPv4
                    // or IPv6 address in the returned order is used. If there is none, First
                    // throws, and the catch turns that into the default result.
                    var addresses = Dns.GetHostAddresses(host);
                    ipAddress = addresses.First(a => a.AddressFamily == AddressFamily.InterNetwork || a.AddressFamily == AddressFamily.InterNetworkV6);
                }

                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    // The port is stored in network byte order: on a little-endian host, 51820
                    // (0xCA6C) is stored as 0x6CCA. The short cast keeps the low 16 bits, so ports
                    // above 32767 still come out right. The IPv4 bytes are copied in their
                    // existing order, so S_addr holds them in network order in memory.
                    var ipv4 = new SOCKADDR_IN
                    {
                        sin_family = ADDRESS_FAMILY.AF_INET,
                        sin_port = (ushort)IPAddress.HostToNetworkOrder((short)port),
                        sin_addr = new Vanara.PInvoke.Ws2_32.IN_ADDR { S_addr = BitConverter.ToUInt32(ipAddress.GetAddressBytes(), 0) },
                    };

                    return new SOCKADDR_INET
                    {
                        Ipv4 = ipv4,
                        si_family = ADDRESS_FAMILY.AF_INET,
                    };
                }

                var ipv6 = new SOCKADDR_IN6
                {
                    sin6_family = ADDRESS_FAMILY.AF_INET6,
                    sin6_port = (ushort)IPAddress.HostToNetworkOrder((short)port),
                    sin6_flowinfo = 0,
                    sin6_addr = new IN6_ADDR { Address = ipAddress },
                    sin6_scope_id = (uint)ipAddress.ScopeId,
                };
                return new SOCKADDR_INET
                {
                    Ipv6 = ipv6,
                    si_family = ADDRESS_FAMILY.AF_INET6,
                };
            }
            catch (Exception)
            {
                // Any failure, including a host that cannot be resolved, returns an all-zero
                // struct with family AF_UNSPEC and port 0. Callers learn of the failure by
                // checking si_family, not by catching an exception.
                return default(SOCKADDR_INET);
            }
        }
    }

    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
    public struct WIREGUARD_ALLOWED_IP
    {
        [FieldOffset(0)]
        public Vanara.PInvoke.Ws2_32.IN_ADDR V4;

        [FieldOffset(0)]
        public IN6_ADDR V6;

        [FieldOffset(16)]
        public ADDRESS_FAMILY AddressFamily;

        [FieldOffset(18)]
        public byte Cidr;
    }
}

public class Win32Response
{
    /// <summary>
    /// Reads the last Win32 error when the object is built, so an instance must be created right
    /// after the native call, before any other call can overwrite that error. An error code of 0
    /// means success.
    /// </summary>
    public Win32Response()
    {
        var win32ErrorCode = Marshal.GetLastWin32Error();
        Message = new Win32Exception(win32ErrorCode).Message;
        Success = win32ErrorCode == 0;
        ErrorCode = win32ErrorCode;
    }

    public string Message { get; protected set; }

    public bool Success { get; protected set; }

    public int ErrorCode { get; protected set; }

    /// <summary>
    /// The factory methods still run the constructor, which reads the last error, but then
    /// overwrite all three properties, so the result does not depend on earlier native state. An
    /// ErrorCode of -1 marks a failure that has no Win32 code.
    /// </summary>
    public static Win32Response AsSuccess(string message = "Success") => new Win32Response { Message = message, Success = true, ErrorCode = 0 };

    public static Win32Response AsFailure(string message = "Failure") => new Win32Response { Message = message, Success = false, ErrorCode = -1 };
}

public sealed class Win32Response<T> : Win32Response
{
    /// <summary>
    /// Both constructors implicitly run the base constructor, so Success, Message and ErrorCode
    /// reflect the last Win32 error at creation time, alongside Result.
    /// </summary>
    public Win32Response(T result)
    {
        Result = result;
    }

    public Win32Response()
    {
        Result = default;
    }

    public T Result { get; private set; }

    /// <summary>
    /// Hides the base AsFailure so that failures keep the generic type, with Result set to the
    /// default of T.
    /// </summary>
    public static new Win32Response<T> AsFailure(string message = "Failure") => new Win32Response<T> { Message = message, Success = false, ErrorCode = -1, Result = default(T) };
}
