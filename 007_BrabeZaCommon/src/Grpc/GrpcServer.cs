/*
 * Wraps a Grpc.Core Server behind IGrpcServer and guards its calls with a shared access token. A
 * server built by the factory is started with Start and stopped with KillAsync, and BoundPorts
 * reports the ports actually bound. AccessTokenServerInterceptor checks each of the four call
 * shapes before the service method runs, so a call without the right token never reaches it.
 * GrpcStreamFactory only constructs AsyncStreamWrapper instances from a description.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.Services.Common;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace BrabeZa.Common.Grpc
{
    /// <summary>
    /// Builds a service's gRPC server on the given address, guarded by the access token.
    /// </summary>
    public interface IGrpcServerFactory
    {
        IGrpcServer CreateService(string url, int port, string accessToken);
    }

    public interface IGrpcServer
    {
        /// <summary>
        /// Throws IOException when the port cannot be bound.
        /// </summary>
        void Start();

        Task KillAsync();

        IEnumerable<int> BoundPorts { get; }
    }

    public class GrpcServer : IGrpcServer
    {
        private readonly Server _server;

        /// <summary>
        /// Takes a server already built with its services and ports. This class adds no
        /// configuration and only forwards Start, KillAsync and the port query.
        /// </summary>
        public GrpcServer(Server server)
        {
            _server = server;
        }

        public void Start()
        {
            _server.Start();
        }

        public Task KillAsync()
        {
            return _server.KillAsync();
        }

        /// <summary>
        /// Read from each ServerPort's BoundPort, so a port requested as 0 reports the port the
        /// system picked once the server has started.
        /// </summary>
        public IEnumerable<int> BoundPorts => _server.Ports.Select(x => x.BoundPort);
    }

    /// <summary>
    /// Refuses every call whose "access_token" metadata is not the service's token.
    /// </summary>
    public class AccessTokenServerInterceptor : Interceptor
    {
        /// <summary>
        /// Grpc.Core lowercases metadata keys, so this lowercase key matches the header whatever
        /// case the client used.
        /// </summary>
        public const string MetadataKey = "access_token";

        private readonly string _accessToken;

        public AccessTokenServerInterceptor(string accessToken)
        {
            _accessToken = accessToken;
        }

        public override Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request,
            ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            Authorize(context);
            return continuation(request, context);
        }

        public override Task<TResponse> ClientStreamingServerHandler<TRequest, TResponse>(
            IAsyncStreamReader<TRequest> requestStream, ServerCallContext context,
            ClientStreamingServerMethod<TRequest, TResponse> continuation)
        {
            Authorize(context);
            return continuation(requestStream, context);
        }

        public override Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request,
            IServerStreamWriter<TResponse> responseStream, ServerCallContext context,
            ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            Authorize(context);
            return continuation(request, responseStream, context);
        }

        public override Task DuplexStreamingServerHandler<TRequest, TResponse>(
            IAsyncStreamReader<TRequest> requestStream, IServerStreamWriter<TResponse> responseStream,
            ServerCallContext context, DuplexStreamingServerMethod<TRequest, TResponse> continuation)
        {
            Authorize(context);
            return continuation(requestStream, responseStream, context);
        }

        /// <summary>
        /// Throws RpcException with Unauthenticated rather than returning false, so each handler
        /// stops before calling its continuation and the client sees that status.
        /// </summary>
        private void Authorize(ServerCallContext context)
        {
            // Takes the first entry with the key. A missing header gives null, which never equals
            // a non-empty token.
            var token = context.RequestHeaders.FirstOrDefault(x => x.Key == MetadataKey)?.Value;
            // An unset or empty service token refuses every call, even one whose header is also
            // empty.
            if (string.IsNullOrEmpty(_accessToken) || token != _accessToken)
            {
                throw new RpcException(new Status(StatusCode.Unauthenticated, "Invalid access token"));
            }
        }
    }

    /// <summary>
    /// Creates the wrappers that turn an event into a server stream.
    /// </summary>
    public interface IGrpcStreamFactory
    {
        AsyncStreamWrapper Create(string description);
    }

    public class GrpcStreamFactory : IGrpcStreamFactory
    {
        public AsyncStreamWrapper Create(string description)
        {
            return new AsyncStreamWrapper(description);
        }
    }
}
