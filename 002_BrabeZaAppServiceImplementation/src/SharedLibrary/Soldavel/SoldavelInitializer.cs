/*
 * Initialises the SOLDAVEL manager with fixed defaults plus the current network, then starts the
 * periodic send loop. Network type and identifier are fetched from the system service. If that
 * call fails, the manager is still initialised, with NetworkType.Other and an empty identifier.
 */
using System;
using System.Net.NetworkInformation;
using BrabeZa.AppService.Grpc;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using Xc.Soldavel;
using Empty = Google.Protobuf.WellKnownTypes.Empty;
using NetworkType = Xc.NetworkType;
using SplitTunnelingMode = Xc.Soldavel.SplitTunnelingMode;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;

public class SoldavelInitializer : ISoldavelInitializer
{
    private readonly ISoldavelLoopRunner _loopRunner;
    private readonly ILogger<SoldavelInitializer> _logger;
    private readonly SystemService.Grpc.SystemService.SystemServiceClient _systemServiceClient;

    public SoldavelInitializer(ISystemServiceClientFactory systemServiceClientFactory, ISoldavelLoopRunner loopRunner,
                           ILogger<SoldavelInitializer> logger)
    {
        _loopRunner = loopRunner;
        _logger = logger;
        _systemServiceClient = systemServiceClientFactory.GetClient();
    }

    public void Initialize(IManager soldavelManager)
    {
        var confNetworkType = NetworkType.Other;
        var confNetworkIdentifier = string.Empty;

        try
        {
            var networkInfo = _systemServiceClient.GetCurrentNetwork(new GetNetworkChangeUpdateRequest())?.NetworkInfo;

            // If the interface type string is missing or is not a NetworkInterfaceType name,
            // TryParse leaves netType at its default value, and that default is what gets
            // converted.
            var parsed = Enum.TryParse(networkInfo?.NetworkInterfaceType, out NetworkInterfaceType netType);
            confNetworkType = netType.ToXcObject();
            // This sets the identifier to null when no network info came back, replacing the
            // empty-string default.
            confNetworkIdentifier = networkInfo?.NetworkId;
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Unable to get network information to initialize SOLDAVEL");
        }
        soldavelManager.Init(
            enabled: false,
            networkLockState: Xc.Soldavel.NetworkLockState.Undefined,
            batteryOptimisationEnabled: false,
            batteryChargePercentage: 100, // Started without knowing the battery, assume power
            deviceIdleEnabled: false,
            stMode: SplitTunnelingMode.Undefined,
            nwType: confNetworkType,
            nwIdentifier: confNetworkIdentifier,
            nwReachability: global::Xc.Soldavel.NetworkReachabilityState.Undefined,
            deviceBrand: "Windows",
            dnsConfigMethod: null
        );

        // Start is not awaited. Initialize returns once the loop reaches its first await, and the
        // loop keeps running in the background.
        _loopRunner.Start();
    }
}
