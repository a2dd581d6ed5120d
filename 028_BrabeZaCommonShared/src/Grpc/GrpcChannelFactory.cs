/*
 * Creates Grpc.Core channels behind an interface, so the client factory can be handed another
 * channel source.
 */
using Grpc.Core;

namespace BrabeZa.Common.Shared.Grpc {
    /// <summary>
    /// Opens the channel to a service.
    /// </summary>
    public interface IGrpcChannelFactory {
        Channel CreateChannel(string url, int port, ChannelCredentials credentials);
    }

    public class GrpcChannelFactory : IGrpcChannelFactory {
        public Channel CreateChannel(string url, int port, ChannelCredentials credentials) {
            // The channel is returned unconnected; ServiceClientFactory connects it.
            return new Channel(url, port, credentials);
        }
    }
}
