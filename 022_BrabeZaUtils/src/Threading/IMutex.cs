/*
 * A replaceable named mutex; the factory reports through createdNew whether that name was newly
 * created.
 */
using System;

namespace BrabeZa.Utils.Threading
{
    public interface IMutex : IDisposable
    {
        bool WaitOne(TimeSpan timeout);
        void ReleaseMutex();
    }

    public interface IMutexFactory
    {
        IMutex Create(bool initiallyOwned, string name, out bool createdNew);
    }
}
