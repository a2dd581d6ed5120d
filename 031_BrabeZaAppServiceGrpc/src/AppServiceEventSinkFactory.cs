/*
 * Builds an app-service event sink from a caller-supplied client factory, giving each Create call
 * its own new ManagedSubscriptionFactory built with the given logger factory.
 */
#region

using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Service;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

#endregion

namespace BrabeZa.AppService.Grpc
{
    [PublicAPI]
    public class AppServiceEventSinkFactory
    {
        public IAppServiceEventSink Create(IAppServiceClientFactory clientFactory, ILoggerFactory loggerFactory)
        {
            return new AppServiceEventSink(clientFactory, new ManagedSubscriptionFactory(loggerFactory));
        }
    }
}
