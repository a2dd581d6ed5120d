/*
 * Contract for sending a JSON string and getting a string back, either awaited with cancellation
 * or blocking, plus a name.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface
{
    public interface IIpcClient
    {
        Task<string> SendAsync(string json, CancellationToken cancelToken = default(CancellationToken));

        string Send(string json);

        string Name { get; }
    }
}
