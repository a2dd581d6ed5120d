/*
 * Event arguments that carry the identifier of the client whose connection raised the event.
 */
using System;

namespace BrabeZa.Client.Utils.NamedPipes.NamedPipes
{
    public class ClientConnectionEventArgs : EventArgs
    {
        public ClientConnectionEventArgs(string clientID)
        {
            ClientID = clientID;
        }

        public string ClientID { get; }
    }
}
