/*
 * Builds an IClient for the given API endpoint options.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IXcClientFactory
    {
        IClient GetClient(ApiEndpointOptions apiEndpointOptions);
    }
}
