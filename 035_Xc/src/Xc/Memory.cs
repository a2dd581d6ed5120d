using System;
using System.Runtime.InteropServices;

namespace Xc {

/// <summary>
/// Binds Windows kernel32 entry points, so these calls only work on Windows.
/// </summary>
internal static class Memory
{
	/// <summary>
	/// size is an IntPtr so that it is pointer-sized on both 32-bit and 64-bit processes.
	/// </summary>
	[DllImport("Kernel32.dll", EntryPoint = "RtlZeroMemory")]
	internal static extern void Zero(IntPtr dest, IntPtr size);

	[DllImport("Kernel32.dll", EntryPoint = "RtlFillMemory")]
	internal static extern void Fill(IntPtr dest, IntPtr size, int fill);
}

}
