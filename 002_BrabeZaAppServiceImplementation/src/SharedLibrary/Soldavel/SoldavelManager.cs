/*
 * Wraps another SOLDAVEL manager and forwards calls to it only after Init has run. Before that,
 * begin methods return 0, end methods return false, the async methods return completed tasks with
 * null, and cancelling does nothing. Callers can therefore use the manager before the
 * network-dependent initialisation finishes. Property setters and the current-ID getters are
 * forwarded without that check.
 */
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;

using ConnectReason = Xc.Soldavel.ConnectReason;
using ConnectionMethod = Xc.Soldavel.ConnectionMethod;
using DisconnectReason = Xc.Soldavel.DisconnectReason;

public class SoldavelManager : IManager
{
    private readonly IManager _xcManager;
    /// <summary>
    /// Set only after the wrapped Init returns. If that call throws, the flag stays false and every
    /// gated method keeps returning its neutral value.
    /// </summary>
    private bool _initialized;

    public SoldavelManager(IManager xcManager)
    {
        _xcManager = xcManager;
    }

    /// <summary>
    /// These setters pass straight through even before Init, and none of these properties has a
    /// getter.
    /// </summary>
    public bool Enabled { set => _xcManager.Enabled = value; }
    public bool BatteryOptimisationEnabled { set => _xcManager.BatteryOptimisationEnabled = value; }
    public int BatteryChargePercentage { set => _xcManager.BatteryChargePercentage = value; }
    public bool DeviceIdleState { set => _xcManager.DeviceIdleState = value; }
    public string ExperimentName { set => _xcManager.ExperimentName = value; }
    public NetworkLockState NetworkLockState { set => _xcManager.NetworkLockState = value; }
    public NetworkReachabilityState NetworkReachabilityState { set => _xcManager.NetworkReachabilityState = value; }
    public SplitTunnelingMode SplitTunnelingMode { set => _xcManager.SplitTunnelingMode = value; }
    public string DnsConfigMethod { set => _xcManager.DnsConfigMethod = value; }
    /// <summary>
    /// The null-conditional access yields null only when no wrapped manager was supplied.
    /// </summary>
    public string CurrentSessionId => _xcManager?.CurrentSessionId;
    public string CurrentConnectionId => _xcManager?.CurrentConnectionId;
    public string CurrentAttemptId => _xcManager?.CurrentAttemptId;

    public void Init(bool enabled, NetworkLockState networkLockState, bool batteryOptimisationEnabled,
                     int batteryChargePercentage, bool deviceIdleEnabled, SplitTunnelingMode stMode, NetworkType nwType,
                     string nwIdentifier, NetworkReachabilityState nwReachability, string deviceBrand,
                     string dnsConfigMethod)
    {
        _xcManager.Init(enabled, networkLockState, batteryOptimisationEnabled, batteryChargePercentage,
                        deviceIdleEnabled, stMode, nwType, nwIdentifier, nwReachability, deviceBrand, dnsConfigMethod);
        _initialized = true;
    }

    public uint SessionBegin(ConnectReason reason, IPlace p)
    {
        // Before Init the returned ID is 0. Passing it to SessionEnd or ConnectionBegin while
        // still uninitialised yields false or 0 again without reaching the wrapped manager.
        return _initialized ? _xcManager.SessionBegin(reason, p) : 0;
    }

    public bool SessionEnd(uint sessionId)
    {
        // Short-circuits, so the wrapped SessionEnd is never called while uninitialised.
        return _initialized && _xcManager.SessionEnd(sessionId);
    }

    public uint ConnectionBegin(uint sessionId, ConnectReason reason, IPlace p, ConnectionMethod connectionMethod)
    {
        return _initialized ? _xcManager.ConnectionBegin(sessionId, reason, p, connectionMethod) : 0;
    }

    public bool ConnectionEnd(uint connectionId, DisconnectReason reason, string logs)
    {
        return _initialized && _xcManager.ConnectionEnd(connectionId, reason, logs);
    }

    public uint AttemptBegin(uint connectionId, IVpnEndpoint ep)
    {
        return _initialized ? _xcManager.AttemptBegin(connectionId, ep) : 0;
    }

    public bool AttemptEnd(uint attemptId, AttemptResult result, int firstPacketTimeMs, string logs)
    {
        return _initialized && _xcManager.AttemptEnd(attemptId, result, firstPacketTimeMs, logs);
    }

    public Task<Reason?> SendEventsAsync()
    {
        // Returns a completed Task with no result while uninitialised.
        return _initialized ? _xcManager.SendEventsAsync() : Task.FromResult<Reason?>(null);
    }

    public Task<AccdResult?> StartAccdTestAsync(IVpnEndpoint endpoint)
    {
        // Awaiting callers receive null instead of a test result while the manager is
        // uninitialised.
        return _initialized ? _xcManager.StartAccdTestAsync(endpoint) : Task.FromResult<AccdResult?>(null);
    }

    public void CancelAccdTest(DisconnectReason cancelReason)
    {
        if (_initialized)
        {
            _xcManager.CancelAccdTest(cancelReason);
        }
    }
}
