/*
 * Supplies two diagnostic strings, one general and one for network adapters.
 */
namespace BrabeZa.AppService.Implementation.Logging
{
    public interface ISharedLibLogEnhancer
    {
        string GetDiagnostic();
        string GetNetworkAdapterDiagnostics();
    }
}
