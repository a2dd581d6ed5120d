// Stand-in for Vanara.PInvoke.Ws2_32 (Windows Sockets types): the address structures the VPN service's WireGuard code uses.
using System;

namespace Vanara.PInvoke
{
    public static class Ws2_32
    {
        public enum ADDRESS_FAMILY : ushort
        {
            AF_UNSPEC = 0,
            AF_INET = 2,
            AF_INET6 = 23,
        }

        /// <summary>An IPv4 address as the 4 bytes in network order packed into S_addr.</summary>
        public struct IN_ADDR
        {
            public uint S_addr;

            public IN_ADDR(byte[] v4addr)
            {
                if (v4addr == null || v4addr.Length != 4)
                {
                    throw new ArgumentException("An IPv4 address needs 4 bytes.", nameof(v4addr));
                }

                S_addr = BitConverter.ToUInt32(v4addr, 0);
            }

            public static IN_ADDR INADDR_ANY => new IN_ADDR { S_addr = 0 };

            public byte[] GetAddressBytes() => BitConverter.GetBytes(S_addr);

            public override string ToString() => new System.Net.IPAddress(GetAddressBytes()).ToString();
        }

        public struct SOCKADDR_IN
        {
            public ADDRESS_FAMILY sin_family;
            public ushort sin_port;
            public IN_ADDR sin_addr;
        }

        public struct SOCKADDR_INET
        {
            public SOCKADDR_IN Ipv4;
            public ADDRESS_FAMILY si_family;
        }
    }
}
