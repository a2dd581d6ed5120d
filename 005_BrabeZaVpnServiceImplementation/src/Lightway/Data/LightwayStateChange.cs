/*
 * Immutable pair of a Lightway state and an optional reason. It has value equality, so
 * LightwayConnector can drop a change that repeats the current state and reason.
 */
namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    public class LightwayStateChange
    {
        public LightwayStateChange(LightwayState state, LightwayStateReason? reason = null)
        {
            NewState = state;
            Reason = reason;
        }

        public LightwayState NewState { get; }
        public LightwayStateReason? Reason { get; }

        public override bool Equals(object obj)
        {
            // Both fields must match; a null reason differs from HE_SUCCESS.
            return obj is LightwayStateChange change &&
                   NewState == change.NewState &&
                   Reason == change.Reason;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(NewState, Reason);
        }
    }
}
