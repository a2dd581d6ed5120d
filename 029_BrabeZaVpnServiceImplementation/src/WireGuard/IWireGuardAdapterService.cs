/*
 * Declares the driver calls behind the WireGuard connector. Each call answers a Win32Response,
 * typed when it also carries a handle, a version or a flag, and the connector checks its Success
 * and ErrorCode.
 */
using BrabeZa.VpnService.Implementation.WireGuard.Native;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;
using static Vanara.PInvoke.IpHlpApi;

namespace BrabeZa.VpnService.Implementation.WireGuard;

/// <summary>
/// The WireGuard driver calls and the interface set-up, each answered with its Win32 result.
/// </summary>
public interface IWireGuardAdapterService
{
    Win32Response<nint> CreateAdapter();
    Win32Response SetLogger(NativeMethods.LoggerCallback loggerCallback);
    Win32Response<nint> OpenAdapter(string name);
    Win32Response CloseAdapter(nint adapterHandle);
    Win32Response GetAdapterLuid(nint adapterHandle, out NET_LUID interfaceLuid);
    Win32Response<int> GetRunningDriverVersion();
    Win32Response<bool> DeleteDriver();
    Win32Response<bool> SetAdapterLogging(nint adapterHandle, WIREGUARD_ADAPTER_LOGGER_LEVEL logState);
    Win32Response<bool> GetAdapterState(nint adapterHandle, out WIREGUARD_ADAPTER_STATE adapterState);
    /// <summary>
    /// Run calls this with UP only after SetConfiguration succeeds.
    /// </summary>
    Win32Response<bool> SetAdapterState(nint adapterHandle, WIREGUARD_ADAPTER_STATE adapterState);
    Win32Response<bool> GetConfiguration(nint adapterHandle, nint config, ref uint configBytes);
    /// <summary>
    /// Run frees config.Data right after this call returns, so an implementation can use the buffer
    /// only while the call lasts.
    /// </summary>
    Win32Response<bool> SetConfiguration(nint adapterHandle, nint config, uint configBytes);
    Win32Response SetInterfaceAddress(NET_LUID interfaceLuid, string interfaceIpAddress, WireGuardConfig config);
}
