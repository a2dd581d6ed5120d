/*
 * Declares a disposable named listener that takes a string-to-string handler and can start and
 * stop listening, and that reports exceptions through an event.
 */
using System;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface;

public interface IIpcListener : IDisposable
{
    void SetProcessFunction(Func<string, string> processMessageFunc);
    void StartListen();
    void StopListen();

    string Name { get; }

    event EventHandler<ExceptionThrownEventArgs> ExceptionThrown;
}
