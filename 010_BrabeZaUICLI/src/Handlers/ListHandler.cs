/*
 * Prints every VPN location from the App Service's location tree as a name and id table, grouped
 * under continent headings. Handle fetches the whole tree in one synchronous call, flattens the
 * countries within each continent, sorts the formatted lines and writes them. It returns a
 * completed task holding 0, or 1 after logging the stack trace if any step throws.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using Grpc.Core;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers
{
    public class ListHandler : IListHandler
    {
        private readonly IAppServiceClientFactory _appServiceClientFactory;
        private readonly ILogger<ListHandler> _logger;

        public ListHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<ListHandler> logger)
        {
            this._appServiceClientFactory = appServiceClientFactory ?? throw new ArgumentNullException(nameof(appServiceClientFactory));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<int> Handle()
        {
            _logger.LogInformation("\nStarting List");

            try
            {
                _logger.LogDebug("Creating App Service client");
                var client = _appServiceClientFactory.GetClient();

                _logger.LogDebug("Getting all locations");
                var root = client.GetVpnRoot(new VpnRootRequest());
                Console.WriteLine("\nVPN Location Name            VPN Location Id");
                Console.WriteLine("____________________________________________");

                // Continents print in the order the reply lists them; only the locations inside
                // each continent are sorted.
                foreach (var continent in root.VpnRoot.Continents)
                {
                    Console.WriteLine("\r\n" + continent.Name + ":");

                    var locations = new System.Collections.Generic.List<string>();
                    foreach (var country in continent.Countries)
                    {
                        foreach (var location in country.Locations)
                        {
                            // The name is left-aligned in 25 columns and the id right-aligned in
                            // 4, so "Paris" with id 12 gives two spaces, Paris padded to 25
                            // characters, a space, then "  12".
                            locations.Add(string.Format("  {0, -25} {1, 4}", location.Name, location.Id));
                        }
                    }
                    // Sorting the formatted text orders lines by name, since each line starts with
                    // it, across all countries of the continent.
                    locations.Sort();
                    foreach (var location in locations)
                    {
                        Console.WriteLine(location);
                    }
                }

                _logger.LogInformation("Done");
                return Task.FromResult(0);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.StackTrace);
                Console.WriteLine("Unable to get list of locations: please try again");
                return Task.FromResult(1);
            }
        }
    }
}
