/*
 * Declares one call, ShutdownApplication, which takes nothing and returns nothing.
 */
namespace BrabeZa.Utils.Services
{
    public interface IApplicationService
    {
        void ShutdownApplication();
    }
}
