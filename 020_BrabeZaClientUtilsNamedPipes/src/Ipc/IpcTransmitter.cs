/*
 * Sends commands through an injected client. Each call wraps the command and any data in an
 * IpcMessage, serializes the whole message to JSON, and passes the text to the client. It then
 * deserializes the reply text as an IpcResponse. The sync and async forms differ only in which
 * client method they call, and the async ones forward the cancellation token.
 */
using BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class IpcTransmitter : IIpcTransmitter
    {
        private readonly IIpcClient _ipcClient;

        public IpcTransmitter(IIpcClient ipcClient)
        {
            _ipcClient = ipcClient;
        }

        public IpcResponse SendMessage(string command)
        {
            var ipcMessage = new IpcMessage(command);
            string jsonResponse = _ipcClient.Send(JsonConvert.SerializeObject(ipcMessage));
            return JsonConvert.DeserializeObject<IpcResponse>(jsonResponse);
        }

        public async Task<IpcResponse> SendMessageAsync(string command, CancellationToken cancelToken = default)
        {
            var ipcMessage = new IpcMessage(command);
            string jsonResponse = await _ipcClient.SendAsync(JsonConvert.SerializeObject(ipcMessage), cancelToken);
            return JsonConvert.DeserializeObject<IpcResponse>(jsonResponse);
        }

        public IpcResponse SendMessage<TIn>(string command, TIn data)
        {
            var ipcMessage = new IpcMessage(command);
            // Data is serialized here once and then again as a string field of the message, so
            // {"A":1} travels escaped inside the outer JSON; without this step the payload is
            // null.
            ipcMessage.SetData(data);
            string jsonResponse = _ipcClient.Send(JsonConvert.SerializeObject(ipcMessage));
            return JsonConvert.DeserializeObject<IpcResponse>(jsonResponse);
        }

        public async Task<IpcResponse> SendMessageAsync<TIn>(string command, TIn data, CancellationToken cancelToken = default)
        {
            var ipcMessage = new IpcMessage(command);
            ipcMessage.SetData(data);
            string jsonResponse = await _ipcClient.SendAsync(JsonConvert.SerializeObject(ipcMessage), cancelToken);
            return JsonConvert.DeserializeObject<IpcResponse>(jsonResponse);
        }
    }
}
