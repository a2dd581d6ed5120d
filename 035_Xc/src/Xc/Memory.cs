using System;
using System.Runtime.InteropServices;

namespace Xc {

/// <summary>
/// Zeroes and fills unmanaged memory in managed code, so it works on every platform.
/// </summary>
internal static class Memory
{
	/// <summary>
	/// size is an IntPtr so that it is pointer-sized on both 32-bit and 64-bit processes.
	/// </summary>
	internal static unsafe void Zero(IntPtr dest, IntPtr size) =>
		new Span<byte>((void*)dest, (int)size).Clear();

	internal static unsafe void Fill(IntPtr dest, IntPtr size, int fill) =>
		new Span<byte>((void*)dest, (int)size).Fill((byte)fill);
}

}
