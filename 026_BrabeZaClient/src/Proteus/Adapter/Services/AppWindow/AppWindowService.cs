/*
 * Marks the app window or mouse as used through the gRPC app service and later releases it.
 * Setting returns a usage handle, which the caller passes back to release it. Both calls do
 * nothing unless the client factory reports a ready client. HandleTypeConverter maps the local
 * handle enum onto the gRPC one.
 */
using System;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Services.AppWindow
{
    public class AppWindowService : IAppWindowService
    {
        private readonly IAppServiceClientFactory _clientFactory;

        public AppWindowService(IAppServiceClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        /// <summary>
        /// Returns String.Empty when the client is not ready. Passing that empty handle to
        /// ReleaseAppWindowFromUsedState later is then a no-op.
        /// </summary>
        public string SetAppWindowToUsedState(HandleType type)
        {
            if (_clientFactory.IsClientReady)
            {
                var reply = _clientFactory.GetClient()
                    .SetAppWindowToUsedState(new SetAppWindowToUsedStateRequest{Type = type.ToGrpcHandleType()});
                return reply.UsageHandle;
            }

            return String.Empty;
        }

        public void ReleaseAppWindowFromUsedState(string handle, HandleType type)
        {
            // A null or empty handle, or a client that is not ready, skips the release silently.
            if (!String.IsNullOrEmpty(handle) && _clientFactory.IsClientReady)
            {
                _clientFactory.GetClient()
                  .ReleaseAppWindowFromUsedState(new ReleaseAppWindowFromUsedStateRequest{UsageHandle = handle, Type = type.ToGrpcHandleType()});
            }
        }
    }

    public static class HandleTypeConverter
    {
        public static AppService.Grpc.HandleType ToGrpcHandleType(this HandleType type)
        {
            switch(type)
            {
                case HandleType.Window:
                    return AppService.Grpc.HandleType.Window;
                case HandleType.Mouse:
                    return AppService.Grpc.HandleType.Mouse;
                // Any enum value other than Window or Mouse throws, including values added to the
                // local enum later.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
