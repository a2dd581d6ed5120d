/*
 * A hosted service: the .NET host starts and stops its implementation.
 */
using Microsoft.Extensions.Hosting;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel
{
    public interface ISoldavelNetworkChangeHelper : IHostedService
    {
    }
}
