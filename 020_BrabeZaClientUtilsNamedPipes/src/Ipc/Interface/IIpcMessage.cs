/*
 * Declares a data pack that also carries a string command.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;

public interface IIpcMessage : IIpcDataPack
{
    string Command { get; }
}
