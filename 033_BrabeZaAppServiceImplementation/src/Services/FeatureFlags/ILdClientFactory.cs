/*
 * Creates a LaunchDarkly client from configuration and user, bounded by a maximum wait time.
 */
using System;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client;
using LaunchDarkly.Sdk.Client.Interfaces;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public interface ILdClientFactory
    {
        ILdClient GetClient(Configuration config, User user, TimeSpan maxWaitTime);
    }
}
