/*
 * Creates the SDK manager from a configuration built by the configuration manager.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using dalnelor_manager;
using System.Diagnostics.CodeAnalysis;
using uniffi.dalnelor_configuration;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    [ExcludeFromCodeCoverage]
    internal class NorvalinSdkFactory : INorvalinSdkFactory
    {
        /// <summary>
        /// The cast needs the concrete Configuration type. Any other IConfiguration implementation
        /// throws InvalidCastException here.
        /// </summary>
        public ISdkManager GetSdk(IConfiguration configuration)
        {
            return new SdkManager((Configuration)configuration);
        }
    }
}
