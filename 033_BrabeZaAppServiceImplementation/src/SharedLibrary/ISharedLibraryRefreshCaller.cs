/*
 * Starts a refresh loop that uses the given client adapter.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface ISharedLibraryRefreshCaller
    {
        void BeginRefreshLoop(IWindowsClientAdapter clientAdapter);
    }
}
