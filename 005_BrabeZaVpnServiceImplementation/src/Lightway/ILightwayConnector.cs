/*
 * Contract for running and stopping a Lightway connection. State changes are exposed as an event
 * and a last-value property. A shared token source links Run and Stop.
 */
using BrabeZa.VpnService.Implementation.Lightway.Data;
using System;
using System.Threading;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public interface ILightwayConnector
    {
        event Action<LightwayStateChange> ConnectionStateChanged;

        LightwayStateChange LastStateChange { get; }

        void Run(LightwayConfig config, int retryCount = 0, CancellationTokenSource cancellationTokenSource = null);

        bool Stop(CancellationTokenSource cancellationTokenSource = null);
    }
}
