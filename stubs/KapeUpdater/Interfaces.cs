// Stand-in for the KAPE.Updater library's interfaces (the WyUpdate-based updater), with the members its callers use.
using System;

namespace KAPE.Updater.Interfaces
{
    public interface IUpdateExecutor
    {
        void Start();

        void PerformUpdate(bool foregroundUpdate, string autoUpdateBaseUrl = "");
    }

    public interface IUpdateUriProvider
    {
        Uri Provide();
    }
}
