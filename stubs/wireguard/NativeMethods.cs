// Stand-in for wireguard.dll (the WireGuard-NT driver library) at its call boundary, NativeMethods: adapters, their
// configuration and state are kept in memory; bringing an adapter up logs the driver's handshake lines for the peer
// endpoint it was configured with, and the peer's traffic counters grow while it is up.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;

namespace BrabeZa.VpnService.Implementation.WireGuard.Native;

public static class NativeMethods
{
    private const int ErrorFileNotFound = 2;
    private const int ErrorInvalidParameter = 87;
    private const int ErrorMoreData = 234;

    private static readonly ConcurrentDictionary<nint, Adapter> _adapters = new();
    private static LoggerCallback? _logger;
    private static long _nextHandle = 0x1000;

    public delegate void LoggerCallback(WIREGUARD_LOGGER_LEVEL level, ulong timestamp, [MarshalAs(UnmanagedType.LPWStr)] string message);

    private sealed class Adapter
    {
        public string Name = "";
        public Guid Guid;
        public WIREGUARD_ADAPTER_STATE State;
        public WIREGUARD_ADAPTER_LOGGER_LEVEL Logging;
        public byte[]? Configuration;
        public DateTime? HandshakeAt;
        public int Generation;
    }

    public static nint CreateAdapter(string name, string tunnelType, ref Guid requestedGuid)
    {
        var handle = (nint)Interlocked.Increment(ref _nextHandle);
        _adapters[handle] = new Adapter { Name = name, Guid = requestedGuid };
        return Success(handle);
    }

    public static nint OpenAdapter(string name)
    {
        foreach (var adapter in _adapters)
        {
            if (adapter.Value.Name == name)
            {
                return Success(adapter.Key);
            }
        }

        Marshal.SetLastPInvokeError(ErrorFileNotFound);
        return IntPtr.Zero;
    }

    public static void CloseAdapter(nint adapterHandle)
    {
        // Closing any handle removes the adapter. OpenAdapter returns the creating handle itself,
        // so closing an opened handle deletes it too; the real library removes only adapters that
        // the handle itself created.
        Success(_adapters.TryRemove(adapterHandle, out _));
    }

    /// <summary>
    /// The adapter rides on this machine's loopback interface: its LUID carries that interface's index (NetLuidIndex)
    /// and the virtual interface type 53.
    /// </summary>
    public static void GetAdapterLuid(nint adapterHandle, out ulong luid)
    {
        var loopback = System.Net.NetworkInformation.NetworkInterface.LoopbackInterfaceIndex;
        luid = (53UL << 48) | ((ulong)(uint)loopback << 24);
        Success(_adapters.ContainsKey(adapterHandle));
    }

    /// <summary>
    /// Returns a fixed 0x1 while any adapter exists and 0 otherwise, and always clears the last
    /// error. The real call reports the loaded driver's version and sets ERROR_FILE_NOT_FOUND when
    /// no driver is loaded.
    /// </summary>
    public static int GetRunningDriverVersion() => Success(_adapters.IsEmpty ? 0 : 0x0000_0001);

    public static bool DeleteDriver()
    {
        // Always succeeds and drops every adapter, whereas the real call deletes the driver only
        // when no adapters are in use.
        _adapters.Clear();
        return Success(true);
    }

    public static void SetLogger(LoggerCallback? loggerCallback)
    {
        _logger = loggerCallback;
        Success(true);
    }

    public static bool SetAdapterLogging(nint adapterHandle, WIREGUARD_ADAPTER_LOGGER_LEVEL logState)
    {
        if (!_adapters.TryGetValue(adapterHandle, out var adapter))
        {
            return Fail(ErrorInvalidParameter);
        }

        adapter.Logging = logState;
        return Success(true);
    }

    public static bool GetAdapterState(nint adapterHandle, out WIREGUARD_ADAPTER_STATE adapterState)
    {
        adapterState = WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN;
        if (!_adapters.TryGetValue(adapterHandle, out var adapter))
        {
            return Fail(ErrorInvalidParameter);
        }

        adapterState = adapter.State;
        return Success(true);
    }

    public static bool SetAdapterState(nint adapterHandle, WIREGUARD_ADAPTER_STATE adapterState)
    {
        if (!_adapters.TryGetValue(adapterHandle, out var adapter))
        {
            return Fail(ErrorInvalidParameter);
        }

        if (adapter.State == adapterState)
        {
            return Success(true);
        }

        adapter.State = adapterState;
        var generation = Interlocked.Increment(ref adapter.Generation);
        if (adapterState == WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN)
        {
            adapter.HandshakeAt = null;
            Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, "Interface down");
            return Success(true);
        }

        Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, "Interface up");
        var endpoint = PeerEndpoint(adapter);
        Task.Run(async () =>
        {
            await Task.Delay(200);
            if (adapter.Generation != generation)
            {
                return;
            }

            if (endpoint == null)
            {
                Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_WARN, "Peer 1 has no endpoint, not sending handshake initiation");
                return;
            }

            Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, $"Sending handshake initiation to peer 1 ({endpoint})");
            Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, $"Receiving handshake response from peer 1 ({endpoint})");
            adapter.HandshakeAt = DateTime.UtcNow;
            Log(adapter, WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, "Keypair 1 created for peer 1");
        });
        return Success(true);
    }

    public static bool SetConfiguration(nint adapterHandle, nint config, uint configBytes)
    {
        var minimum = Marshal.SizeOf<WIREGUARD_INTERFACE>();
        if (!_adapters.TryGetValue(adapterHandle, out var adapter) || config == IntPtr.Zero || configBytes < minimum)
        {
            return Fail(ErrorInvalidParameter);
        }

        var bytes = new byte[configBytes];
        Marshal.Copy(config, bytes, 0, (int)configBytes);
        adapter.Configuration = bytes;
        return Success(true);
    }

    /// <summary>
    /// Gives back the configuration last set, with the first peer's byte counters and last handshake filled in.
    /// A buffer that is missing or too small gets ERROR_MORE_DATA and the size it needs.
    /// </summary>
    public static bool GetConfiguration(nint adapterHandle, nint config, ref uint configBytes)
    {
        if (!_adapters.TryGetValue(adapterHandle, out var adapter) || adapter.Configuration == null)
        {
            configBytes = 0;
            return Fail(ErrorFileNotFound);
        }

        var bytes = (byte[])adapter.Configuration.Clone();
        if (config == IntPtr.Zero || configBytes < bytes.Length)
        {
            configBytes = (uint)bytes.Length;
            return Fail(ErrorMoreData);
        }

        var peer = Marshal.SizeOf<WIREGUARD_INTERFACE>();
        if (adapter.HandshakeAt is { } handshake && bytes.Length >= peer + Marshal.SizeOf<WIREGUARD_PEER>())
        {
            // Keepalive and handshake traffic: both directions grow with the time the tunnel has been up.
            var upMs = (ulong)(DateTime.UtcNow - handshake).TotalMilliseconds;
            BitConverter.GetBytes(148 + upMs / 10).CopyTo(bytes, peer + (int)Marshal.OffsetOf<WIREGUARD_PEER>(nameof(WIREGUARD_PEER.TxBytes)));
            BitConverter.GetBytes(92 + upMs / 10).CopyTo(bytes, peer + (int)Marshal.OffsetOf<WIREGUARD_PEER>(nameof(WIREGUARD_PEER.RxBytes)));
            BitConverter.GetBytes((ulong)handshake.ToFileTimeUtc()).CopyTo(bytes, peer + (int)Marshal.OffsetOf<WIREGUARD_PEER>(nameof(WIREGUARD_PEER.LastHandshake)));
        }

        Marshal.Copy(bytes, 0, config, bytes.Length);
        configBytes = (uint)bytes.Length;
        return Success(true);
    }

    private static string? PeerEndpoint(Adapter adapter)
    {
        var peer = Marshal.SizeOf<WIREGUARD_INTERFACE>();
        if (adapter.Configuration == null || adapter.Configuration.Length < peer + Marshal.SizeOf<WIREGUARD_PEER>())
        {
            return null;
        }

        var at = peer + (int)Marshal.OffsetOf<WIREGUARD_PEER>(nameof(WIREGUARD_PEER.Endpoint));
        var family = (ADDRESS_FAMILY)BitConverter.ToUInt16(adapter.Configuration, at);
        // An IPv6 endpoint also gives null, so an IPv6 peer is logged as having no endpoint and
        // never completes a handshake here, unlike the driver.
        if (family != ADDRESS_FAMILY.AF_INET)
        {
            return null;
        }

        var port = (ushort)System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt16(adapter.Configuration, at + 2));
        var address = new System.Net.IPAddress(new ReadOnlySpan<byte>(adapter.Configuration, at + 4, 4));
        return $"{address}:{port}";
    }

    private static void Log(Adapter adapter, WIREGUARD_LOGGER_LEVEL level, string line)
    {
        if (adapter.Logging == WIREGUARD_ADAPTER_LOGGER_LEVEL.WIREGUARD_ADAPTER_LOG_OFF)
        {
            return;
        }

        var text = adapter.Logging == WIREGUARD_ADAPTER_LOGGER_LEVEL.WIREGUARD_ADAPTER_LOG_ON_WITH_PREFIX ? $"{adapter.Name}: {line}" : line;
        _logger?.Invoke(level, (ulong)DateTime.UtcNow.ToFileTimeUtc(), text);
    }

    private static T Success<T>(T result)
    {
        Marshal.SetLastPInvokeError(0);
        return result;
    }

    private static bool Fail(int error)
    {
        Marshal.SetLastPInvokeError(error);
        return false;
    }
}
