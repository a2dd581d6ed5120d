/*
 * A JSON payload pack tagged with a command string, which the transmitter serializes and sends.
 */
using BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;
using Newtonsoft.Json;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class IpcMessage : IpcDataPack, IIpcMessage
    {
        public IpcMessage(string command)
        {
            Command = command;    
        }

        public string Command { get; }
    }
}
