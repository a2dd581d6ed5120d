using System.Runtime.InteropServices;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public partial class WireGuardConnector
{
    /// <summary>
    /// Blocks like the other connectors' Run: it brings the tunnel up and returns when monitoring ends, that is
    /// when the tunnel goes down or the source is cancelled. A failed set-up ends in Disconnected through Stop.
    /// </summary>
    public void Run(WireGuardSettings settings, ConnectRequest request, int retryCount, CancellationTokenSource? cancellationTokenSource = null)
    {
        if (cancellationTokenSource is { IsCancellationRequested: true })
        {
            _logger.LogInformation("Not starting WireGuard connection. Operation has been cancelled");
            return;
        }

        _cancellationTokenSource = cancellationTokenSource;
        _logCollector.NewConnectionAttempt(request, retryCount);
        LastStateChange = WireGuardState.Connecting;

        WireGuardConfig? config = null;
        try
        {
            config = CreateWireGuardConfig(settings, request.Endpoint.Ip, request.Endpoint.Port);
            if (!InitAdapter(request, config))
            {
                _logCollector.AddDiagnosticLogLine("Failed to initialise the wireguard adapter");
                Stop();
                return;
            }

            var setConfigurationResponse = _wireGuardAdapterService.SetConfiguration(_adapterHandle, config.Data, config.TotalSize);
            if (!setConfigurationResponse.Success)
            {
                _logCollector.AddDiagnosticLogLine($"Failed to set wireguard configuration. Error code: {setConfigurationResponse.ErrorCode}");
                Stop();
                return;
            }

            var setAdapterStateResponse = _wireGuardAdapterService.SetAdapterState(_adapterHandle, WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_UP);
            if (!setAdapterStateResponse.Success)
            {
                _logCollector.AddDiagnosticLogLine($"Failed to bring the wireguard adapter up. Error code: {setAdapterStateResponse.ErrorCode}");
                Stop();
                return;
            }

            _adapterState = WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_UP;
        }
        catch
        {
            // A start that throws (a key that doesn't decode, the adapter set-up) ends stopped, as a failed one does.
            Stop();
            throw;
        }
        finally
        {
            // The driver keeps its own copy of the configuration once it is set.
            Marshal.FreeHGlobal(config?.Data ?? IntPtr.Zero);
        }

        StartMonitoring().GetAwaiter().GetResult();
    }
}
