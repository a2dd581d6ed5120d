/*
 * Pairs an OpenVPN state with an optional reason and compares by value. OpenVPNConnector therefore
 * raises ConnectionStateChanged only when the state or the reason differs from the last one.
 */
using System;

namespace BrabeZa.VpnService.Implementation.OpenVPN.Data;

public class OpenVPNStateChange
{
    public OpenVPNStateChange(OpenVPNState state, OpenVPNStateReason? reason = null)
    {
        NewState = state;
        Reason = reason;
    }

    public OpenVPNState NewState { get; }

    public OpenVPNStateReason? Reason { get; }

    public override bool Equals(object? obj)
    {
        return obj is OpenVPNStateChange change &&
               NewState == change.NewState &&
               Reason == change.Reason;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(NewState, Reason);
    }
}
