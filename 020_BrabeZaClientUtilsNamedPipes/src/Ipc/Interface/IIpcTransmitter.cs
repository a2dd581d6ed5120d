/*
 * Declares sending a command, with or without a typed payload, to get an IpcResponse, each in a
 * blocking form and a cancellable async form.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;

public interface IIpcTransmitter
{
    IpcResponse SendMessage(string command);
    Task<IpcResponse> SendMessageAsync(string command, CancellationToken cancelToken = default);

    IpcResponse SendMessage<TIn>(string command, TIn data);
    Task<IpcResponse> SendMessageAsync<TIn>(string command, TIn data, CancellationToken cancelToken = default);
}
