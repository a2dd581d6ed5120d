/*
 * Value objects for service state. ActivationStateData pairs an activation state with its reason,
 * ConnectionStateData pairs a connection status with its reason, and StateData joins one of each.
 * All three override Equals and GetHashCode so that two instances with the same fields compare
 * equal. That lets StatusProxy hand the converter snapshots that can be compared by content, not
 * by reference.
 */
using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter.State
{
    public class ActivationStateData
    {
        public ActivationStateData(ActivationStateReply.Types.ActivationState state, ActivationStateReply.Types.Reason reason)
        {
            State = state;
            Reason = reason;
        }

        public ActivationStateReply.Types.ActivationState State { get; }
        public ActivationStateReply.Types.Reason Reason { get; }

        /// <summary>
        /// True only when obj is an ActivationStateData with the same State and Reason. A null obj
        /// or an object of another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ActivationStateData state &&
                  State == state.State &&
                  Reason == state.Reason;
        }

        /// <summary>
        /// The hash is built from the same two fields Equals compares, so equal instances always
        /// hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(State, Reason);
        }
    }

    public class ConnectionStateData
    {
        public ConnectionStateData(ConnectionState.Types.Status status, ConnectionState.Types.Reason reason)
        {
            Status = status;
            Reason = reason;
        }

        public ConnectionState.Types.Status Status { get; }
        public ConnectionState.Types.Reason Reason { get; }

        /// <summary>
        /// Same rule as ActivationStateData.Equals, using Status and Reason.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ConnectionStateData state &&
                  Status == state.Status &&
                  Reason == state.Reason;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(Status, Reason);
        }
    }

    public class StateData
    {
        public StateData(ActivationStateData activation, ConnectionStateData connection)
        {
            Activation = activation;
            Connection = connection;
        }

        public ActivationStateData Activation { get; }
        public ConnectionStateData Connection { get; }

        /// <summary>
        /// The static Object.Equals is used so that a null Activation or Connection on either side
        /// is compared without throwing. Two nulls count as equal, and otherwise the parts' own
        /// Equals overrides decide.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is StateData data &&
                   global::System.Object.Equals(Activation, data.Activation) &&
                   global::System.Object.Equals(Connection, data.Connection);
        }

        public override int GetHashCode()
        {
            // HashCode.Combine accepts null components, so a StateData with a null part still
            // hashes.
            return System.HashCode.Combine(Activation, Connection);
        }
    }
}
