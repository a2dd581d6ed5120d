/*
 * VPN contract to connect to a location, disconnect, disconnect and quit, or retry, with progress
 * exposed as an observable.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public interface IVpnService
    {
        void Connect(Location selectedLocation, bool recommendedOnly = false, bool changeLocation = false, bool auto = false);

        void Disconnect();

        void DisconnectAndQuit();

        void RetryConnect();        

        IObservable<OperationProgress> ConnectionProgress { get; }        
    }
}
