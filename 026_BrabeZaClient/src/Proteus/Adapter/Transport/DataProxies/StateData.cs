/*
 * An immutable value object holding activation state and reason plus connection status and reason.
 * Equality and hashing cover exactly these four fields, and ToString renders it as JSON.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class StateData
    {
        public StateData(ActivationStateReply.Types.ActivationState activationState,
                         ActivationStateReply.Types.Reason activationReason,
                         ConnectionState.Types.Status connectionStatus,
                         ConnectionState.Types.Reason connectionReason)
        {
            ActivationState = activationState;
            ActivationReason = activationReason;
            ConnectionStatus = connectionStatus;
            ConnectionReason = connectionReason;
        }
        
        public ActivationStateReply.Types.ActivationState ActivationState { get; }
        public ActivationStateReply.Types.Reason ActivationReason { get; }
        public ConnectionState.Types.Status ConnectionStatus { get; }
        public ConnectionState.Types.Reason ConnectionReason { get; }

        public override bool Equals(object obj)
        {
            // A null argument or any object that is not a StateData compares unequal.
            var other = obj as StateData;
            if (other == null)
                return false;

            return ActivationState == other.ActivationState &&
                   ActivationReason == other.ActivationReason &&
                   ConnectionStatus == other.ConnectionStatus &&
                   ConnectionReason == other.ConnectionReason;
        }

        public override int GetHashCode()
        {
            // Unchecked arithmetic lets the multiply-and-add wrap on overflow instead of throwing.
            // It combines the same four fields Equals compares, so equal instances hash equally.
            unchecked
            {
                var hash = -665138521;
                hash = hash * -1521134295 + ActivationState.GetHashCode();
                hash = hash * -1521134295 + ActivationReason.GetHashCode();
                hash = hash * -1521134295 + ConnectionStatus.GetHashCode();
                hash = hash * -1521134295 + ConnectionReason.GetHashCode();

                return hash;
            }
        }

        public override string ToString()
        {
            // Uses the shared ToJson extension, so logged instances show field values.
            return this.ToJson();
        }
    }
}
