using System;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client;
using LaunchDarkly.Sdk.Client.Interfaces;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public class LdClientFactory : ILdClientFactory
    {
        /// <summary>
        /// Waits up to maxWaitTime for the client to initialise before returning it.
        /// </summary>
        public ILdClient GetClient(Configuration config, User user, TimeSpan maxWaitTime) => LdClient.Init(config, user, maxWaitTime);
    }
}
