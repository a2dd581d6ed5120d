/*
 * Disposable engine contract with separate Initialize, Start and Stop steps.
 */
using System;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc.Interface
{
    public interface IIpcEngine : IDisposable
    {
        void Initialize();
        void Start();
        void Stop();
    }
}
