/*
 * A JSON payload pack with a success flag, which the transmitter deserializes from the reply text.
 */
using BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;
using Newtonsoft.Json;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class IpcResponse : IpcDataPack, IIpcResponse
    {
        public IpcResponse(bool success)
        {
            Success = success;
        }

        public bool Success { get; }
    }
}
