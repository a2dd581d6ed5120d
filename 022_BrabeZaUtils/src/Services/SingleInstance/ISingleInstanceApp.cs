/*
 * Single-instance coordination by app name: initialize, wait for the first instance within a
 * timeout, and receive command-line arguments through an event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeZa.Utils.Services.SingleInstance
{
    public interface ISingleInstanceApp
    {
        event Action<IReadOnlyList<string>> CommandLineArgsReceived;
        Task<bool> InitializeAsync(string appName);
        bool WaitForFirstInstance(string appName, TimeSpan timeout);
    }
}
