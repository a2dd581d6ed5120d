/*
 * Hosts a two-method Test service over gRPC on a loopback port the system picks, with string
 * messages carried as UTF-8 bytes. The state stream is wired to the StateChanged event through
 * AsyncStreamWrapper: each open stream adds a handler, RaiseState pushes a value to every such
 * handler, and HasSubscribers tells a test when a push will reach one. TestClient calls the same
 * Method descriptors, so client and server agree on the service and method names.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrabeZa.Common.Grpc;
using BrabeZa.Services.Common;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.Foundation.Tests
{
    /// <summary>
    /// A small gRPC service built the way the services build theirs (GrpcServer, the access-token
    /// interceptor, AsyncStreamWrapper for the state stream), with string messages so that no
    /// .proto is needed.
    /// </summary>
    public sealed class TestGrpcService : IDisposable
    {
        /// <summary>
        /// One marshaller serves requests and replies of both methods.
        /// </summary>
        private static readonly Marshaller<string> StringMarshaller =
            Marshallers.Create(s => Encoding.UTF8.GetBytes(s), b => Encoding.UTF8.GetString(b));

        public static readonly Method<string, string> EchoMethod =
            new Method<string, string>(MethodType.Unary, "Test", "Echo", StringMarshaller, StringMarshaller);

        /// <summary>
        /// Server streaming: one request, then one reply per write to the response stream.
        /// </summary>
        public static readonly Method<string, string> StatesMethod =
            new Method<string, string>(MethodType.ServerStreaming, "Test", "States", StringMarshaller, StringMarshaller);

        private readonly GrpcServer _server;

        public TestGrpcService(string accessToken, string currentState)
        {
            Current = currentState;
            // Intercepting the built definition puts the access-token check in front of both
            // methods, echo included.
            var definition = ServerServiceDefinition.CreateBuilder()
                .AddMethod(EchoMethod, (request, context) => Task.FromResult(request))
                .AddMethod(StatesMethod, (string request, IServerStreamWriter<string> responseStream, ServerCallContext context) =>
                    new AsyncStreamWrapper("States").WrapAsync<string>(NullLogger.Instance,
                        onChangeSubscribed: x => StateChanged += x,
                        onChangeUnsubscribed: x => StateChanged -= x,
                        onGetCurrent: () => Current,
                        onStateChange: state => responseStream.WriteAsync(state)))
                .Build()
                .Intercept(new AccessTokenServerInterceptor(accessToken));

            var server = new Server();
            server.Services.Add(definition);
            // Port 0 lets the system choose a free port; BoundPorts then gives the one actually
            // bound, which becomes Port for clients.
            server.Ports.Add(new ServerPort("127.0.0.1", 0, ServerCredentials.Insecure));
            _server = new GrpcServer(server);
            _server.Start();
            Port = _server.BoundPorts.First();
        }

        public event Action<string> StateChanged;

        public string Current { get; }

        public int Port { get; }

        /// <summary>
        /// True while at least one stream's handler is attached.
        /// </summary>
        public bool HasSubscribers => StateChanged != null;

        /// <summary>
        /// With no subscriber the state is dropped, not queued.
        /// </summary>
        public void RaiseState(string state) => StateChanged?.Invoke(state);

        public void Dispose()
        {
            // Blocks until the server has been killed.
            _server.KillAsync().Wait();
        }
    }

    /// <summary>
    /// Client of <see cref="TestGrpcService"/>, shaped like the generated clients.
    /// </summary>
    public class TestClient : ClientBase<TestClient>
    {
        public TestClient(CallInvoker callInvoker) : base(callInvoker)
        {
        }

        /// <summary>
        /// Used by NewInstance, which ClientBase calls when it derives a client with new
        /// configuration.
        /// </summary>
        private TestClient(ClientBaseConfiguration configuration) : base(configuration)
        {
        }

        /// <summary>
        /// Blocking call with no host override and default options; a refusal by the server
        /// surfaces as an RpcException.
        /// </summary>
        public string Echo(string message) =>
            CallInvoker.BlockingUnaryCall(TestGrpcService.EchoMethod, null, new CallOptions(), message);

        /// <summary>
        /// Sends an empty request; replies arrive on the returned call's response stream.
        /// </summary>
        public AsyncServerStreamingCall<string> States() =>
            CallInvoker.AsyncServerStreamingCall(TestGrpcService.StatesMethod, null, new CallOptions(), "");

        protected override TestClient NewInstance(ClientBaseConfiguration configuration) => new TestClient(configuration);
    }
}
