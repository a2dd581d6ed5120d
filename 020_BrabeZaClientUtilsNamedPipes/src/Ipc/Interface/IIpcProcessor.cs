/*
 * Registers per-command handlers from IpcMessage to IpcResponse and turns message JSON into a
 * string reply.
 */
using System;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;

public interface IIpcProcessor
{
    void RegisterMessageHandler(string command, Func<IpcMessage, IpcResponse> messageHandler);

    string ProcessMessage(string messageJson);
}
