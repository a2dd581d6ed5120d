/*
 * Reads and writes the single UiLaunchOnStartup parameter on the App Service, using a client
 * fetched from the factory on each call. Get and Set each send a request that names or holds only
 * that one parameter.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    public class LaunchOnStartUpSettingService : ILaunchOnStartUpSettingService
    {
        private readonly IAppServiceClientFactory _appServiceClientFactory;

        public LaunchOnStartUpSettingService(IAppServiceClientFactory appServiceClientFactory)
        {
            _appServiceClientFactory = appServiceClientFactory ?? throw new ArgumentNullException(nameof(appServiceClientFactory));
        }

        public async Task<bool> Get()
        {
            var request = new GetParametersRequest { Parameters = { ParameterName.UiLaunchOnStartup } };
            var reply = await _appServiceClientFactory.GetClient().GetParametersAsync(request);
            // Only one name is asked for, so the first entry is read. An empty reply list makes
            // the indexer throw ArgumentOutOfRangeException.
            return reply.Parameters[0].UiLaunchOnStartup;
        }

        public async Task Set(bool value)
        {
            var request = new SetParametersRequest { Parameters = { new Parameter { UiLaunchOnStartup = value } } };
            var reply = await _appServiceClientFactory.GetClient().SetParametersAsync(request);
            // A non-empty ErrorMessage becomes an InvalidOperationException, while a null reply or
            // an empty message passes as success.
            if (!string.IsNullOrEmpty(reply?.ErrorMessage))
                throw new InvalidOperationException(reply.ErrorMessage);
        }
    }
}
