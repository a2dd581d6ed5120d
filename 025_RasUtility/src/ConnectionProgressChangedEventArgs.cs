/*
 * Event data pairing a DotRas dial state with a percentage that RasConnector looks up in its fixed
 * table, from 5 to 100.
 */
using System;
using DotRas;

namespace RasUtility
{
    public class ConnectionProgressChangedEventArgs : EventArgs
    {
        public ConnectionProgressChangedEventArgs(RasConnectionState state, int progress)
        {
            State = state;
            Progress = progress;
        }

        public RasConnectionState State { get; private set; }

        public int Progress { get; private set; }
    }
}
