/*
 * Brings a WireGuard tunnel adapter up and down through the adapter service and watches its
 * traffic while it runs. InitAdapter opens or creates the adapter, hooks up logging, assigns the
 * address and sets DNS through netsh. CreateWireGuardConfig packs the interface, one peer and two
 * allowed-IP ranges into one native buffer. StartMonitoringAsync then polls the adapter
 * configuration, decodes the first peer's byte counters with ReadConfigData and hands them to the
 * connection monitor. The adapter handle and adapter state are shared fields: Stop sets the state
 * to down, and that ends the polling loop. State reports from the stream processor and the
 * connection monitor all go through LastStateChange, which raises ConnectionStateChanged and runs
 * Stop on Disconnecting.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Helpers;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.WireGuard.Native;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;
using Microsoft.Extensions.Logging;
using Vanara.PInvoke;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.NativeMethods;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public partial class WireGuardConnector : IWireGuardConnector
{
    /// <summary>
    /// Seconds between configuration polls in StartMonitoringAsync.
    /// </summary>
    public static int WireGuardPollingIntervalSeconds = 3;
    /// <summary>
    /// This is compared against a counter that rises by one per successful poll, not by one per
    /// second, so with the defaults a traffic line is logged on polls 0, 180, 360 and so on.
    /// </summary>
    public static int WireGuardLoggingIntervalSeconds = 3 * 60; // 3 minutes
    private readonly ILogger<WireGuardConnector> _logger;
    private readonly IWireGuardAdapterService _wireGuardAdapterService;
    private readonly ILogCollector _logCollector;
    private readonly IProcessService _processService;
    private readonly IWireGuardStreamProcessor _wireGuardStreamProcessor;
    private readonly IWireGuardConnectionMonitor _wireGuardConnectionMonitor;
    private readonly LoggerCallback _loggerCallback;
    private WireGuardState _lastStateChange;
    /// <summary>
    /// Set by InitAdapter and used by Stop and the monitoring loop; it is IntPtr.Zero until an
    /// adapter is opened or created.
    /// </summary>
    private IntPtr _adapterHandle;
    /// <summary>
    /// Stop sets this to DOWN, which ends the StartMonitoringAsync loop, because that loop runs
    /// only while it is UP.
    /// </summary>
    private WIREGUARD_ADAPTER_STATE _adapterState;
    /// <summary>
    /// Its token, if any, is what StartMonitoring passes to the polling loop.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;
    public event Action<WireGuardState>? ConnectionStateChanged;

    public WireGuardState LastStateChange
    {
        get => _lastStateChange;
        private set
        {
            // Alert subscribing parties if last state change has changed
            if (!_lastStateChange.Equals(value))
            {
                _logger.LogInformation($"WireGuard state changed: {_lastStateChange} => {value}");
                _lastStateChange = value;
                ConnectionStateChanged?.Invoke(value);

                // Reaching Disconnecting tears the adapter down at once. Stop then sets
                // Disconnected, which re-enters this setter, so subscribers see Disconnecting
                // followed by Disconnected. Disconnected itself does not call Stop.
                if (_lastStateChange == WireGuardState.Disconnecting)
                {
                    // Exceptions from Stop are logged and not rethrown, so a failure in Stop does
                    // not reach whichever event source raised the change.
                    try
                    {
                        Stop();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("Wireguard exception: " + ex.Message);
                    }
                }
            }
        }
    }

    public WireGuardConnector(ILogger<WireGuardConnector> logger, IWireGuardAdapterService wireGuardAdapterService,
        ILogCollector logCollector, IProcessService processService,
        IWireGuardStreamProcessor wireGuardStreamProcessor,
        IWireGuardConnectionMonitor wireGuardConnectionMonitor)
    {
        _logger = logger;
        _wireGuardAdapterService = wireGuardAdapterService;
        _logCollector = logCollector;
        _processService = processService;
        _wireGuardStreamProcessor = wireGuardStreamProcessor;
        _wireGuardConnectionMonitor = wireGuardConnectionMonitor;

        // Need to store the callback, otherwise it will get garbage-collected, resulting in AV
        _loggerCallback = wireGuardStreamProcessor.WireGuardLoggerCallback;
        // Both sources write the same property, so the latest report wins, and the setter drops a
        // value equal to the current one.
        _wireGuardStreamProcessor.StateChanged += x => LastStateChange = x;
        _wireGuardConnectionMonitor.StateChanged += x => LastStateChange = x;
    }

    /// <summary>
    /// Returns true when the adapter is known to be down, either because setting DOWN succeeded or
    /// because a failed call left it DOWN anyway. Every path past the first check ends with
    /// LastStateChange set to Disconnected, including the exception path.
    /// </summary>
    public bool Stop(CancellationTokenSource? cancellationTokenSource = null)
    {
        // An already cancelled source means another disconnect holds it, so this call returns true
        // without touching the adapter.
        if (cancellationTokenSource is {IsCancellationRequested: true})
        {
            _logger.LogWarning("Another disconnect process is ongoing. Returning");
            return true;
        }

        _wireGuardAdapterService.SetLogger(null);

        // Cancelling the caller's source ends any loop running on its token, and it makes a later
        // Stop with the same source return early at the check above.
        cancellationTokenSource?.Cancel();

        _logCollector.AddDiagnosticLogLine("Attempting to disconnect wireguard....");

        try
        {
            var adapterStateSetResponse = _wireGuardAdapterService.SetAdapterState(_adapterHandle, WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN);

            if (!adapterStateSetResponse.Success)
            {
                // The result of this query is ignored; only the state written to the out value
                // decides.
                _wireGuardAdapterService.GetAdapterState(_adapterHandle, out var state);

                if (state == WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN)
                {
                    _adapterState = WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN;
                    LastStateChange = WireGuardState.Disconnected;
                    return true;
                }

                // Even when the adapter may still be up, the reported state becomes Disconnected
                // and the result is false.
                LastStateChange = WireGuardState.Disconnected;
                return false;
            }

            _adapterState = WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN;
            LastStateChange = WireGuardState.Disconnected;
            return true;
        }
        catch (Exception e)
        {
            _logger.LogError("Exception when closing wireguard adapter: " + e.Message);
        }

        // Reached only after an exception; the state is still reported as Disconnected.
        LastStateChange = WireGuardState.Disconnected;
        return false;
    }

    /// <summary>
    /// Steps run in a fixed order: adapter handle, native logger, adapter logging, LUID, interface
    /// address, then DNS. The first failure returns false, usually after writing a diagnostic line,
    /// and the earlier steps stay in place. The adapter is looked up by the same name that netsh
    /// uses below.
    /// </summary>
    private bool InitAdapter(ConnectRequest request, WireGuardConfig config)
    {
        var openAdapterResponse = _wireGuardAdapterService.OpenAdapter("BrabeZa WireGuard Tunnel");

        // A failed open and a zero handle both fall through to creating a new adapter.
        if (!openAdapterResponse.Success || openAdapterResponse.Result == IntPtr.Zero)
        {
            var createAdapterResponse = _wireGuardAdapterService.CreateAdapter();
            if (!createAdapterResponse.Success)
            {
                _logger.LogWarning("Re-creating adapter. Driver might be previously disabled");
                // Closes whatever handle the field still holds from an earlier run and retries
                // creation once; a second failure ends setup.
                _wireGuardAdapterService.CloseAdapter(_adapterHandle);

                createAdapterResponse = _wireGuardAdapterService.CreateAdapter();
                if (!createAdapterResponse.Success)
                {
                    return false;
                }
            }

            _adapterHandle = createAdapterResponse.Result;
        }
        else
        {
            _adapterHandle = openAdapterResponse.Result;
        }

        var setLoggerResponse = _wireGuardAdapterService.SetLogger(_loggerCallback);

        if (!setLoggerResponse.Success)
        {
            _logCollector.AddDiagnosticLogLine(
                $"Failed to set logger on wireguard interface. Error code: {setLoggerResponse.ErrorCode}");
            return false;
        }

        var setAdapterLoggingResponse = _wireGuardAdapterService.SetAdapterLogging(_adapterHandle,
            WIREGUARD_ADAPTER_LOGGER_LEVEL.WIREGUARD_ADAPTER_LOG_ON_WITH_PREFIX);

        if (!setAdapterLoggingResponse.Success)
        {
            _logCollector.AddDiagnosticLogLine(
                $"Failed to set adapter logging on wireguard interface. Error code: {setAdapterLoggingResponse.ErrorCode}");
            return false;
        }

        // Configure for ipv4 address
        var adapterLuidResponse = _wireGuardAdapterService.GetAdapterLuid(_adapterHandle, out var luid);

        if (!adapterLuidResponse.Success)
        {
            _logCollector.AddDiagnosticLogLine(
                $"Failed to get luid of wireguard interface. Error code: {adapterLuidResponse.ErrorCode}");
            return false;
        }

        // The LUID from the previous call identifies the interface; the request's internal IP and
        // the packed config are both handed to the adapter service.
        var setInterfaceAddressResponse = _wireGuardAdapterService.SetInterfaceAddress(luid,
            request.Endpoint.WireGuardSettings.InternalIp, config);

        if (!setInterfaceAddressResponse.Success)
        {
            _logCollector.AddDiagnosticLogLine(
                $"Failed to set wireguard interface address. Error code: {setInterfaceAddressResponse.ErrorCode}");
            return false;
        }

        // DNS is set by running netsh from the system folder with no window. The address comes
        // from GetDnsServer, with any double quotes removed so the value stays inside its quoted
        // argument.
        var startInfo = new System.Diagnostics.ProcessStartInfo(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "netsh.exe"))
        {
            CreateNoWindow = true,
            UseShellExecute = false,
            Arguments = $"interface ipv4 set dnsservers name=\"{"BrabeZa WireGuard Tunnel"}\" source=static address=\"{GetDnsServer(request.Endpoint.WireGuardSettings.InternalIp)?.Replace("\"", string.Empty)}\" validate=no",
            RedirectStandardOutput = false,
            RedirectStandardError = false
        };

        var process = _processService.Start(startInfo);
        // Blocks until netsh exits, so HasExited is true below and a non-zero exit code alone
        // signals failure.
        process.WaitForExit();
        if (process.HasExited && process.ExitCode != 0)
        {
            _logCollector.AddDiagnosticLogLine(
                $"Failed to set DNS on the wireguard interface. Error code: {process.ExitCode}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// This is a temporary workaround as DNS on some Router's subnet's gateway has DHCP issues.
    /// The DNS will be set on the subnet's gateway.
    /// </summary>
    /// <param name="internalIp">The WireGuard's internal IP. e.g. 10.49.49.81/32</param>
    /// <returns>The DNS gateway</returns>
    private string GetDnsServer(string internalIp)
    {
        // Any parse failure, such as a non-numeric octet making int.Parse throw, returns the input
        // unchanged.
        try
        {
            // Convert string "A.B.C.D/E" e.g. 10.36.31.211/32 to DNS gateway e.g. A.B.0.1 -> 10.36.0.1
            // Validate first split first
            var subnet = internalIp.Split('/');
            var octetStr = subnet[0].Split('.');

            // Gets the A.B.C.D
            var octetInt = octetStr.Select(int.Parse).ToList();

            // Get the A.B portion only
            return octetInt.Count == 4 && octetInt.All(octet => octet is >= 0 and <= 255)
                ? $"{octetInt[0]}.{octetInt[1]}.0.1"
                : internalIp;
        }
        catch
        {
            return internalIp;
        }
    }

    /// <summary>
    /// Polls until the token is cancelled, until _adapterState leaves UP, or until the
    /// configuration disappears. Each poll calls GetConfiguration twice: first with a null buffer
    /// to learn the size, then with a buffer of that size.
    /// </summary>
    private async Task StartMonitoringAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var elapsedTimeSecond = 0;
            // Called once per monitoring session, before the first Process call.
            _wireGuardConnectionMonitor.Reset();

            while (!cancellationToken.IsCancellationRequested && _adapterState == WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_UP)
            {
                uint configSize = 0;
                _wireGuardAdapterService.GetConfiguration(_adapterHandle, IntPtr.Zero, ref configSize);

                // No config size. Adapter configuration is destroyed. Stop
                if (configSize == 0)
                {
                    // Stop moves the adapter state to DOWN, and break leaves at once instead of
                    // waiting for the loop test.
                    Stop();
                    break;
                }

                var buffer = Marshal.AllocHGlobal((int)configSize);
                // The second call may reduce size to the bytes actually written, so the copy uses
                // size rather than configSize.
                var size = configSize;
                var getConfigResponse = _wireGuardAdapterService.GetConfiguration(_adapterHandle, buffer, ref size);
                if (getConfigResponse.Success)
                {
                    var configArray = new byte[size];
                    Marshal.Copy(buffer, configArray, 0, (int)size);

                    // A buffer too short for the fields ReadConfigData reads makes Slice throw,
                    // and the general catch below turns that into a Stop.
                    var connectionMonitoring = ReadConfigData(configArray);
                    if (elapsedTimeSecond % WireGuardLoggingIntervalSeconds == 0)
                    {
                        _logCollector.AddDiagnosticLogLine(connectionMonitoring.ToString());
                    }
                    
                    _wireGuardConnectionMonitor.Process(connectionMonitoring);

                    // Cancelling the token during this delay throws TaskCanceledException, which
                    // is handled below as a normal shutdown.
                    await Task.Delay(TimeSpan.FromSeconds(WireGuardPollingIntervalSeconds), cancellationToken).ConfigureAwait(false);
                    elapsedTimeSecond += 1;
                }

                Marshal.FreeHGlobal(buffer);
            }
        }
        catch (TaskCanceledException)
        {
            // Cancellation ends monitoring without calling Stop.
            _logger.LogDebug("Shutting down current monitoring");
        }
        catch (Exception e)
        {
            _logger.LogDebug("Error while running monitoring thread: " + e.Message);
            // Any other error tears the adapter down.
            Stop();
        }

        _logCollector.AddDiagnosticLogLine("Stopping monitoring thread...");
    }

    /// <summary>
    /// Decodes the native configuration by fixed offsets: the interface header, then only the first
    /// peer, with its allowed IPs skipped. With K as KeySize, the interface takes the first 16+2K
    /// bytes: flags 4, two keys, port 2 plus 2 padding, peer count 4 plus 4 padding. The peer then
    /// holds flags, reserved, two keys, keepalive plus padding, the endpoint family, port and IPv4
    /// address, 24 more bytes, and then the transmit and receive counters. Only TxBytes and RxBytes
    /// leave this method.
    /// </summary>
    private WireGuardConnectionMonitoring ReadConfigData(byte[] configArray)
    {
        var configSpan = new ReadOnlySpan<byte>(configArray);
        var position = 0;

        var wgInterface = new WIREGUARD_INTERFACE
        {
            Flags = (WIREGUARD_INTERFACE_FLAG) BinaryPrimitives.ReadUInt32LittleEndian(configSpan.Slice(position, sizeof(int)))
        };
        position += sizeof(int);

        var wgPeer = new WIREGUARD_PEER();

        wgInterface.PrivateKey = configSpan.Slice(position, WireGuardConfigurationHelper.KeySize).ToArray();
        position += WireGuardConfigurationHelper.KeySize;

        wgInterface.PublicKey = configSpan.Slice(position, WireGuardConfigurationHelper.KeySize).ToArray();
        position += WireGuardConfigurationHelper.KeySize;

        wgInterface.ListenPort = BinaryPrimitives.ReadUInt16LittleEndian(configSpan.Slice(position, sizeof(ushort)));
        position += sizeof(ushort) * 2; // Purposely +4 to account for padding on struct boundaries

        wgInterface.PeersCount = BinaryPrimitives.ReadUInt32LittleEndian(configSpan.Slice(position, sizeof(uint)));
        position += sizeof(uint) * 2; // Purposely +8 to account for padding on struct boundaries

        wgPeer.Flags = (WIREGUARD_PEER_FLAG) BinaryPrimitives.ReadUInt32LittleEndian(configSpan.Slice(position, sizeof(uint)));
        position += sizeof(uint);

        wgPeer.Reserved = BinaryPrimitives.ReadUInt32LittleEndian(configSpan.Slice(position, sizeof(uint)));
        position += sizeof(uint);

        wgPeer.PublicKey = configSpan.Slice(position, WireGuardConfigurationHelper.KeySize).ToArray();
        position += WireGuardConfigurationHelper.KeySize;

        wgPeer.PresharedKey = configSpan.Slice(position, WireGuardConfigurationHelper.KeySize).ToArray();
        position += WireGuardConfigurationHelper.KeySize;

        wgPeer.PersistentKeepalive = BinaryPrimitives.ReadUInt16LittleEndian(configSpan.Slice(position, sizeof(ushort)));
        position += sizeof(ushort) * 2;

        // Should be ipv4
#pragma warning disable CS0649
        ADDRESS_FAMILY addressFamily =
#pragma warning restore CS0649
            (ADDRESS_FAMILY)BinaryPrimitives.ReadUInt16LittleEndian(configSpan.Slice(position, sizeof(ushort)));

        position += sizeof(ushort);

        wgPeer.Endpoint.si_family = addressFamily;
        wgPeer.Endpoint.Ipv4.sin_family = addressFamily;
        wgPeer.Endpoint.Ipv4.sin_port = BinaryPrimitives.ReadUInt16LittleEndian(configSpan.Slice(position, sizeof(ushort)));

        position += sizeof(ushort);
        // The four address bytes are taken in wire order and repacked with BitConverter, the same
        // way CreateWireGuardConfig packs addresses.
        var addressBytes = new IPAddress(configSpan.Slice(position, 4));
        wgPeer.Endpoint.Ipv4.sin_addr = new Vanara.PInvoke.Ws2_32.IN_ADDR
        {
            S_addr = BitConverter.ToUInt32(addressBytes.GetAddressBytes(), 0),
        };

        // Skips the rest of the endpoint storage so that position lands on TxBytes.
        position += 8 * 3; // Purposely +8*3 to account for padding on struct boundaries

        wgPeer.TxBytes = BinaryPrimitives.ReadUInt64LittleEndian(configSpan.Slice(position, sizeof(ulong)));
        position += sizeof(ulong);

        wgPeer.RxBytes = BinaryPrimitives.ReadUInt64LittleEndian(configSpan.Slice(position, sizeof(ulong)));

        var connectionMonitoring = new WireGuardConnectionMonitoring(wgPeer.TxBytes, wgPeer.RxBytes);
        return connectionMonitoring;
    }

    // Mimics what wireguard-windows does to create config
    private WireGuardConfig CreateWireGuardConfig(WireGuardSettings settings, string endpointAddress, uint port)
    {
        // The interface, the peer and the two allowed-IP entries are laid out back to back in that
        // order. PeersCount 1 and AllowedIPsCount 2 match the entries that follow.
        var wgInterface = new WIREGUARD_INTERFACE
        {
            Flags = WIREGUARD_INTERFACE_FLAG.WIREGUARD_INTERFACE_HAS_PUBLIC_KEY |
                    WIREGUARD_INTERFACE_FLAG.WIREGUARD_INTERFACE_HAS_PRIVATE_KEY |
                    WIREGUARD_INTERFACE_FLAG.WIREGUARD_INTERFACE_REPLACE_PEERS,
            PublicKey = new byte[WireGuardConfigurationHelper.KeySize],
            PrivateKey = new byte[WireGuardConfigurationHelper.KeySize],
            ListenPort = 0,
            PeersCount = 1,
        };

        // Each key is base64-decoded and exactly KeySize bytes are copied. Bad base64 throws
        // FormatException, and a decoded key shorter than KeySize makes BlockCopy throw
        // ArgumentException, so no config is built.
        Buffer.BlockCopy(Convert.FromBase64String(settings.ClientPrivateKey), 0, wgInterface.PrivateKey, 0,
            WireGuardConfigurationHelper.KeySize);
        Buffer.BlockCopy(Convert.FromBase64String(settings.ClientPublicKey), 0, wgInterface.PublicKey, 0,
            WireGuardConfigurationHelper.KeySize);

        // WireGuard takes PersistentKeepalive in seconds, so 25 asks for a keepalive every 25
        // seconds of idle time.
        var wgPeer = new WIREGUARD_PEER
        {
            Flags = WIREGUARD_PEER_FLAG.WIREGUARD_PEER_HAS_PUBLIC_KEY |
                    WIREGUARD_PEER_FLAG.WIREGUARD_PEER_HAS_PRESHARED_KEY |
                    WIREGUARD_PEER_FLAG.WIREGUARD_PEER_HAS_PERSISTENT_KEEPALIVE |
                    WIREGUARD_PEER_FLAG.WIREGUARD_PEER_HAS_ENDPOINT |
                    WIREGUARD_PEER_FLAG.WIREGUARD_PEER_REPLACE_ALLOWED_IPS,
            PersistentKeepalive = 25,
            PublicKey = new byte[WireGuardConfigurationHelper.KeySize],
            PresharedKey = new byte[WireGuardConfigurationHelper.KeySize],
            Endpoint = WIREGUARD_PEER.ToEndpoint(endpointAddress, port),
            AllowedIPsCount = 2
        };

        Buffer.BlockCopy(Convert.FromBase64String(settings.ServerPublicKey), 0, wgPeer.PublicKey, 0,
            WireGuardConfigurationHelper.KeySize);
        Buffer.BlockCopy(Convert.FromBase64String(settings.Psk), 0, wgPeer.PresharedKey, 0, WireGuardConfigurationHelper.KeySize);

        // Hard-coded binary values that determines which traffic should be sent through the WireGuard interface.
        // 0.0.0.0/1 -> 0/1 range that captures lower half of IPv4 space 0.0.0.0- 127.255.255.255
        // 128.0.0.0/1 -> 1/1 range that captures upper half of IPv4 space, 128.0.0.0-255.255.255.255
        var allowedIps = new[]
        {
            new WIREGUARD_ALLOWED_IP
            {
                V4 = new Vanara.PInvoke.Ws2_32.IN_ADDR {S_addr = BitConverter.ToUInt32(IPAddress.Parse("0.0.0.0").GetAddressBytes(), 0)},
                AddressFamily = ADDRESS_FAMILY.AF_INET,
                Cidr = 1
            },
            new WIREGUARD_ALLOWED_IP
            {
                V4 = new Vanara.PInvoke.Ws2_32.IN_ADDR {S_addr = BitConverter.ToUInt32(IPAddress.Parse("128.0.0.0").GetAddressBytes(), 0)},
                AddressFamily = ADDRESS_FAMILY.AF_INET,
                Cidr = 1
            }
        };

        // Marshal.SizeOf gives the native sizes including struct padding, so the byte buffer
        // matches what StructureToPtr writes.
        var interfaceSize = Marshal.SizeOf(wgInterface);

        var peerSize = Marshal.SizeOf(wgPeer);

        var allowedIpSize = Marshal.SizeOf(allowedIps[0]) + Marshal.SizeOf(allowedIps[1]);

        var totalSize = interfaceSize + peerSize + allowedIpSize;

        var configOffset = 0;
        var config = new byte[totalSize];

        var interfacePtr = Marshal.AllocHGlobal(interfaceSize);
        // Each struct is marshalled into its own temporary native block, copied into the managed
        // buffer at the running offset, and freed. false is passed because the fresh block holds
        // nothing to release.
        Marshal.StructureToPtr(wgInterface, interfacePtr, false);
        Marshal.Copy(interfacePtr, config, 0, interfaceSize);
        Marshal.FreeHGlobal(interfacePtr);
        configOffset += interfaceSize;

        var peerPtr = Marshal.AllocHGlobal(peerSize);
        Marshal.StructureToPtr(wgPeer, peerPtr, false);
        Marshal.Copy(peerPtr, config, configOffset, peerSize);
        Marshal.FreeHGlobal(peerPtr);
        configOffset += peerSize;

        foreach (var allowedIp in allowedIps)
        {
            var allowedIpSize1 = Marshal.SizeOf(allowedIp);
            var allowedIpPtr = Marshal.AllocHGlobal(allowedIpSize1);
            Marshal.StructureToPtr(allowedIp, allowedIpPtr, false);
            Marshal.Copy(allowedIpPtr, config, configOffset, allowedIpSize1);
            Marshal.FreeHGlobal(allowedIpPtr);
            configOffset += allowedIpSize1;
        }

        // The finished buffer is copied into a new native block returned as Data. It is not freed
        // here, so whoever holds the returned config owns it.
        var dataPtr = Marshal.AllocHGlobal(config.Length);
        Marshal.Copy(config, 0, dataPtr, config.Length);

        return new WireGuardConfig
        {
            Interface = wgInterface,
            Peer = wgPeer,
            AllowedIPs = allowedIps,
            Data = dataPtr,
            PeerSize = peerSize,
            TotalSize = (uint)totalSize
        };
    }

    /// <summary>
    /// Uses the current source's token, or CancellationToken.None when no source is set. In that
    /// case only the adapter state, a lost configuration or an error ends the loop.
    /// </summary>
    private Task StartMonitoring()
    {
        return StartMonitoringAsync(_cancellationTokenSource?.Token ?? CancellationToken.None);
    }
}
