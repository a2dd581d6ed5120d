/*
 * Declares one native entry point into the decoder library. It takes an ANSI uuid string and a
 * caller-allocated StringBuilder for the native side to fill.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace BrabeZa.AppService.Implementation
{
    public class NativeMethods
    {
        private const string _decoderDll = "BrabeZa.IpDecoder";

        /// <summary>
        /// The StringBuilder's capacity, set by the caller, is the size of the buffer the native
        /// code can write into.
        /// </summary>
        [DllImport(_decoderDll, EntryPoint = "belvinex_misdirection", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        internal static extern void belvinex_misdirection([MarshalAs(UnmanagedType.LPStr)] string uuid, StringBuilder sb);
    }
}
