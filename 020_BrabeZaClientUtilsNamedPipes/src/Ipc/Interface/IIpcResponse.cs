/*
 * Declares a data pack that also carries a success flag.
 */
namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;

public interface IIpcResponse : IIpcDataPack
{
    bool Success { get; }
}
