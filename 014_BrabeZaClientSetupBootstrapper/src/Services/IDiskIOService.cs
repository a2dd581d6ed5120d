/*
 * Abstraction for checking whether a file exists at a full path.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public interface IDiskIOService
    {
        bool IsFileExists(string fullPath);
    }
}
