/*
 * Disposable listener contract with start and stop control, a settable IP endpoint, a settable
 * string event stream and a nullable connection-state stream.
 */
using System;
using System.Net;

namespace BrabeZa.Client.EngineProxy.Transport
{
    public interface ISequentialListener:IDisposable
    {
        IPEndPoint Endpoint { get; set; }

        IObservable<string> Events { get; set; }

        IObservable<bool?> Connected { get; }

        string Protocol { get; }

        EndPoint LocalEndpoint { get; }

        void Start();

        void Dispose();

        void Stop();
    }
}
