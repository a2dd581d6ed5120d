/*
 * Event data carrying the new VpnState, raised when RasConnector's ConnectionState actually
 * changes.
 */
using System;

namespace RasUtility
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(VpnState state)
        {
            State = state;
        }

        public VpnState State { get; private set; }
    }
}
