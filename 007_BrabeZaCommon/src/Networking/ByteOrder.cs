/*
 * Writes and reads a 16-bit value in network (big-endian) byte order at a given index, high byte
 * first, so 0x1234 becomes the bytes 0x12 then 0x34.
 */
namespace BrabeZa.Common.Networking
{
    static class ByteOrder
    {
        public static void HostToNetworkBytes(this ushort host, byte[] bytes, int index)
        {
            bytes[index] = (byte)(host >> 8);
            bytes[index + 1] = (byte)(host);
        }

        public static ushort NetworkBytesToHostUInt16(this byte[] bytes, int index)
        {
            return (ushort)(bytes[index] << 8 | bytes[index + 1]);
        }
    }
}
