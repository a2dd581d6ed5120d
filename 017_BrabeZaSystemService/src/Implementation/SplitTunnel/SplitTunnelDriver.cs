/*
 * Exposes a native split-tunnel library to managed code. Each public method forwards directly to
 * one stdcall export, with no managed state or checks in between. The class enforces no order
 * between Init, SetIPAddress, the PID calls and Terminate, so any sequencing the native side needs
 * must come from callers.
 */
using System.Net;
using System.Runtime.InteropServices;

namespace BrabeZa.SystemService.Implementation.SplitTunnel
{
    public class SplitTunnelDriver : ISplitTunnelDriver
    {
        /// <summary>
        /// Resolved by file name when a native method is first called, so a missing DLL shows up
        /// then as DllNotFoundException, not when the class is constructed.
        /// </summary>
        private const string SplitTunnelDll = "BrabeZa.SplitTunnel.dll";

        public void Init()
        {
            NativeMethods.Init();
        }

        public void SetIPAddress(IPAddress ipAddress)
        {
            // The address is sent as text, e.g. 10.0.0.2. A null argument throws in managed code
            // before the native call.
            NativeMethods.SetIPAddress(ipAddress.ToString());
        }

        public void AddPID(uint pid)
        {
            NativeMethods.AddPID(pid);
        }

        public void DeletePID(uint pid)
        {
            NativeMethods.DeletePID(pid);
        }

        public void Terminate()
        {
            NativeMethods.Terminate();
        }

        internal static class NativeMethods
        {
            [DllImport(SplitTunnelDll, EntryPoint = "splittunnel_init", CallingConvention = CallingConvention.StdCall)]
            internal static extern void Init();

            [DllImport(SplitTunnelDll, EntryPoint = "splittunnel_setip", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            internal static extern void SetIPAddress([In][MarshalAs(UnmanagedType.LPStr)] string ip);

            [DllImport(SplitTunnelDll, EntryPoint = "splittunnel_add_pid", CallingConvention = CallingConvention.StdCall)]
            internal static extern void AddPID(uint pid);

            [DllImport(SplitTunnelDll, EntryPoint = "splittunnel_del_pid", CallingConvention = CallingConvention.StdCall)]
            internal static extern void DeletePID(uint pid);

            [DllImport(SplitTunnelDll, EntryPoint = "splittunnel_term", CallingConvention = CallingConvention.StdCall)]
            internal static extern void Terminate();
        }
    }
}
