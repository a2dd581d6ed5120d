/*
 * An immutable state report from OpenVPN with an optional reason, compared by value on both fields
 * so the connector can skip raising an event when the same state and reason repeat.
 */
using System;

namespace BrabeZa.VpnService.Implementation.OpenVPN.Data
{
    public class OpenVPNStateChange
    {
        public OpenVPNStateChange(OpenVPNState state, OpenVPNStateReason? reason = null)
        {
            NewState = state;
            Reason = reason;
        }
        public OpenVPNState NewState { get; }
        public OpenVPNStateReason? Reason { get; }
        public override bool Equals(object obj)
        {
            return obj is OpenVPNStateChange change
                   && NewState == change.NewState
                   && Reason == change.Reason;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(NewState, Reason);
        }
    }
}
