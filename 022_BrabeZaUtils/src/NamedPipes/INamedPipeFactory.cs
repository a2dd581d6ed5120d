/*
 * The factory makes, for one channel name, a disposable server that raises MessageReceived with
 * string messages, and a client whose SendAsync sends a string.
 */
using System;
using System.Threading.Tasks;

namespace BrabeZa.Utils.NamedPipes
{
    public interface INamedPipeFactory
    {
        INamedPipeServer CreateServer(string channelName);
        INamedPipeClient CreateClient(string channelName);
    }

    /// <summary>
    /// Receives one string message per client connection.
    /// </summary>
    public interface INamedPipeServer : IDisposable
    {
        event Action<string> MessageReceived;
        void Start();
    }

    public interface INamedPipeClient
    {
        Task SendAsync(string message);
    }
}
