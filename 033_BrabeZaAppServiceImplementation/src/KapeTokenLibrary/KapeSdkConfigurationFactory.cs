/*
 * Builds SDK configurations for one fixed brand id from a domain set chosen by environment.
 * GetDomains creates the domains, and GetConfiguration wraps them in a configuration.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Diagnostics.CodeAnalysis;
using uniffi.dalnelor_configuration;
using Environment = uniffi.dalnelor_configuration.Environment;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    [ExcludeFromCodeCoverage]
    internal class NorvalinSdkConfigurationFactory : INorvalinSdkConfigurationFactory
    {
        private const string BrandId = "xv";

        public IConfiguration GetConfiguration(IDomains domains)
        {
            var configuration = new Configuration();
            configuration.SetBrandId(BrandId);
            // The cast needs the concrete Domains type, as returned by GetDomains; any other
            // IDomains implementation throws InvalidCastException.
            configuration.SetDomains((Domains)domains);
            return configuration;
        }

        public IDomains GetDomains(Environment environment)
        {
            return Domains.WithEnvironment(environment);
        }
    }
}
