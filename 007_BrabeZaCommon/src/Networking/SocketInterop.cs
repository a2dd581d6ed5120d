using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace BrabeZa.Common.Networking
{
    /// <summary>
    /// The socket calls on a raw socket handle made by the shared library: Winsock on Windows, libc
    /// elsewhere.
    /// </summary>
    internal static class SocketInterop
    {
        private const int IpProtoIp = 0;
        private const int IpUnicastIf = 31;
        private const int SolSocket = 1;
        private const int SoBindToDevice = 25;
        private const int AfInet = 2;

        /// <summary>
        /// Windows: IP_UNICAST_IF with the interface index (network byte order); elsewhere:
        /// SO_BINDTODEVICE with the interface name.
        /// </summary>
        public static bool BindToInterface(int socket, int interfaceIndex, string interfaceName)
        {
            if (OperatingSystem.IsWindows())
            {
                var value = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(interfaceIndex));
                return WinSetSockOpt((IntPtr)socket, IpProtoIp, IpUnicastIf, value, value.Length) == 0;
            }

            var name = Encoding.ASCII.GetBytes(interfaceName + "\0");
            return LibcSetSockOpt(socket, SolSocket, SoBindToDevice, name, (uint)name.Length) == 0;
        }

        /// <summary>
        /// The socket's local address and port, or null when the call fails.
        /// </summary>
        public static IPEndPoint GetLocalEndPoint(int socket)
        {
            var buffer = new byte[128];
            int result;
            if (OperatingSystem.IsWindows())
            {
                var length = buffer.Length;
                result = WinGetSockName((IntPtr)socket, buffer, ref length);
            }
            else
            {
                var length = (uint)buffer.Length;
                result = LibcGetSockName(socket, buffer, ref length);
            }

            if (result != 0)
            {
                return null;
            }

            // sockaddr_in / sockaddr_in6: family (2 bytes), port (network order), then the address.
            var port = (buffer[2] << 8) | buffer[3];
            if (buffer[0] == AfInet && buffer[1] == 0)
            {
                return new IPEndPoint(new IPAddress(new ReadOnlySpan<byte>(buffer, 4, 4)), port);
            }

            return new IPEndPoint(new IPAddress(new ReadOnlySpan<byte>(buffer, 8, 16)), port);
        }

        [DllImport("ws2_32.dll", EntryPoint = "setsockopt", SetLastError = true)]
        private static extern int WinSetSockOpt(IntPtr socket, int level, int optionName, byte[] optionValue, int optionLength);

        [DllImport("ws2_32.dll", EntryPoint = "getsockname", SetLastError = true)]
        private static extern int WinGetSockName(IntPtr socket, byte[] address, ref int addressLength);

        [DllImport("libc", EntryPoint = "setsockopt", SetLastError = true)]
        private static extern int LibcSetSockOpt(int socket, int level, int optionName, byte[] optionValue, uint optionLength);

        [DllImport("libc", EntryPoint = "getsockname", SetLastError = true)]
        private static extern int LibcGetSockName(int socket, byte[] address, ref uint addressLength);
    }
}
