#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.VpnService.Grpc {
  /// <summary>
  /// This class holds the call descriptors, the server base class, the client and the binding
  /// helpers for the VpnService contract. Both the calling side and the serving side depend on the
  /// static fields below.
  /// </summary>
  public static class VpnService
  {
    /// <summary>
    /// Each method's name is joined to this string to form the call path on the wire, for example
    /// "/BrabeZa.VpnService.Grpc.VpnService/Connect". The app and the background service must use
    /// the same string, or every call fails as unimplemented.
    /// </summary>
    static readonly string __ServiceName = "BrabeZa.VpnService.Grpc.VpnService";

    /// <summary>
    /// This serializer is shared by every marshaller in this class. Messages that implement
    /// IBufferMessage are written straight into the transport's buffer, and all others are copied
    /// through a byte array.
    /// </summary>
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        // The payload length has to be set before the buffer writer is fetched and written to, so
        // that the context can size its buffer up front. CalculateSize walks the whole message, so
        // a very large message costs a full extra pass here.
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        // Complete() with no argument marks what was already written through the buffer writer as
        // the payload. The return below ensures Complete is reached only once per message, never
        // both here and on the array path.
        context.Complete();
        return;
      }
      // Messages without IBufferMessage take this path. The whole message is copied into a new
      // byte array and handed over in a single Complete call.
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    /// <summary>
    /// A static field in a generic class exists once per closed type T. The reflection check below
    /// therefore runs once per message type and not on every call.
    /// </summary>
    static class __Helper_MessageCache<T>
    {
      /// <summary>
      /// This is true when T implements IBufferMessage. In that case the parser can read a
      /// ReadOnlySequence directly.
      /// </summary>
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    /// <summary>
    /// This deserializer is shared by every marshaller. The parser passed in must belong to T,
    /// since the result is returned as T without any further check.
    /// </summary>
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        // Buffer-aware parsers read the payload as a ReadOnlySequence and parse straight from the
        // received segments without first copying them into one array.
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      // The fallback asks the context for a fresh contiguous array holding the whole payload. That
      // is one extra allocation and copy per received message.
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    /// <summary>
    /// This marshaller is used only by GenerateError, whose request carries no fields.
    /// </summary>
    static readonly grpc::Marshaller<global::Google.Protobuf.WellKnownTypes.Empty> __Marshaller_google_protobuf_Empty = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Google.Protobuf.WellKnownTypes.Empty.Parser));
    /// <summary>
    /// There is one marshaller per message type, shared by every method that uses that type.
    /// ConnectionStateRequest and ConnectionStateReply serve both GetConnectionState and
    /// GetConnectionStateStream.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest> __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.ConnectionStateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.ConnectionStateReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest> __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.DiagnosticsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.DiagnosticsReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.ConnectRequest> __Marshaller_BrabeZa_VpnService_Grpc_ConnectRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.ConnectRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.ConnectReply> __Marshaller_BrabeZa_VpnService_Grpc_ConnectReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.ConnectReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.DisconnectRequest> __Marshaller_BrabeZa_VpnService_Grpc_DisconnectRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.DisconnectRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.DisconnectReply> __Marshaller_BrabeZa_VpnService_Grpc_DisconnectReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.DisconnectReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.VpnPingRequest> __Marshaller_BrabeZa_VpnService_Grpc_VpnPingRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.VpnPingRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.VpnPingReply> __Marshaller_BrabeZa_VpnService_Grpc_VpnPingReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.VpnPingReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.VpnService.Grpc.GenerateErrorReply> __Marshaller_BrabeZa_VpnService_Grpc_GenerateErrorReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.VpnService.Grpc.GenerateErrorReply.Parser));

    /// <summary>
    /// The method name and its MethodType are part of the contract between both sides. Renaming a
    /// method or changing a unary method into a streaming one breaks an app and service built from
    /// different copies of this file.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply> __Method_GetConnectionState = new grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetConnectionState",
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateReply);

    /// <summary>
    /// This uses the same request and reply types as GetConnectionState. The difference is that the
    /// server may write any number of replies before it completes the call.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply> __Method_GetConnectionStateStream = new grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetConnectionStateStream",
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectionStateReply);

    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply> __Method_GetDiagnostics = new grpc::Method<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDiagnostics",
        __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsReply);

    /// <summary>
    /// This mirrors GetDiagnostics as a server stream. Each DiagnosticsReply written by the server
    /// arrives as a separate item on the client's response stream.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply> __Method_GetDiagnosticsStream = new grpc::Method<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetDiagnosticsStream",
        __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_DiagnosticsReply);

    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectRequest, global::BrabeZa.VpnService.Grpc.ConnectReply> __Method_Connect = new grpc::Method<global::BrabeZa.VpnService.Grpc.ConnectRequest, global::BrabeZa.VpnService.Grpc.ConnectReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Connect",
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_ConnectReply);

    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.DisconnectRequest, global::BrabeZa.VpnService.Grpc.DisconnectReply> __Method_Disconnect = new grpc::Method<global::BrabeZa.VpnService.Grpc.DisconnectRequest, global::BrabeZa.VpnService.Grpc.DisconnectReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Disconnect",
        __Marshaller_BrabeZa_VpnService_Grpc_DisconnectRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_DisconnectReply);

    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply> __Method_Ping = new grpc::Method<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Ping",
        __Marshaller_BrabeZa_VpnService_Grpc_VpnPingRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_VpnPingReply);

    /// <summary>
    /// Pings reuses the request and reply types of the unary Ping. Only the MethodType and the name
    /// set the two calls apart.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply> __Method_Pings = new grpc::Method<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "Pings",
        __Marshaller_BrabeZa_VpnService_Grpc_VpnPingRequest,
        __Marshaller_BrabeZa_VpnService_Grpc_VpnPingReply);

    /// <summary>
    /// GenerateError takes the well-known Empty type as its request, so callers pass an empty
    /// message and not a type of their own.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.VpnService.Grpc.GenerateErrorReply> __Method_GenerateError = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.VpnService.Grpc.GenerateErrorReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenerateError",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_VpnService_Grpc_GenerateErrorReply);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Services[0] assumes VpnService is the first service in the reflection descriptor of its
      // proto file. Declaring another service ahead of it in that file would make this property
      // return the wrong service.
      get { return global::BrabeZa.VpnService.Grpc.VpnServiceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of VpnService</summary>
    [grpc::BindServiceMethod(typeof(VpnService), "BindService")]
    public abstract class VpnServiceBase
    {
      /// <summary>
      ///Get current state
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> GetConnectionState(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::ServerCallContext context)
      {
        // This is the default for any handler a subclass does not override. The client receives
        // StatusCode.Unimplemented with an empty detail string, not a reply message.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Subscribe for state updates
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="responseStream">Used for sending responses back to the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>A task indicating completion of the handler.</returns>
      public virtual global::System.Threading.Tasks.Task GetConnectionStateStream(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::IServerStreamWriter<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> responseStream, grpc::ServerCallContext context)
      {
        // The default streaming handler throws before writing anything, so a subscriber sees the
        // stream end at once with an Unimplemented status and no items.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Get current diagnostics
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> GetDiagnostics(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Subscribe for diagnostic updates
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="responseStream">Used for sending responses back to the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>A task indicating completion of the handler.</returns>
      public virtual global::System.Threading.Tasks.Task GetDiagnosticsStream(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::IServerStreamWriter<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Connect to VPN
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.ConnectReply> Connect(global::BrabeZa.VpnService.Grpc.ConnectRequest request, grpc::ServerCallContext context)
      {
        // A service that does not override Connect rejects every connect request with
        // Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Disconnect from VPN
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.DisconnectReply> Disconnect(global::BrabeZa.VpnService.Grpc.DisconnectRequest request, grpc::ServerCallContext context)
      {
        // A service that does not override Disconnect rejects every disconnect request with
        // Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Ping the server
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.VpnPingReply> Ping(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///Subscribe to pings
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="responseStream">Used for sending responses back to the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>A task indicating completion of the handler.</returns>
      public virtual global::System.Threading.Tasks.Task Pings(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::IServerStreamWriter<global::BrabeZa.VpnService.Grpc.VpnPingReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///For testing errors
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.VpnService.Grpc.GenerateErrorReply> GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        // Without an override, GenerateError still fails, but with Unimplemented and not with
        // whatever status an override chooses to produce.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for VpnService</summary>
    public class VpnServiceClient : grpc::ClientBase<VpnServiceClient>
    {
      /// <summary>Creates a new client for VpnService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public VpnServiceClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for VpnService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public VpnServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected VpnServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected VpnServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      ///Get current state
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.ConnectionStateReply GetConnectionState(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This overload packs headers, deadline and token into CallOptions. A null deadline sets
        // no time limit, and the default token never cancels the call.
        return GetConnectionState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Get current state
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.ConnectionStateReply GetConnectionState(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::CallOptions options)
      {
        // BlockingUnaryCall blocks the calling thread until the reply arrives or the call fails. A
        // failure surfaces as an RpcException, and passing null as the host leaves the host to the
        // channel.
        return CallInvoker.BlockingUnaryCall(__Method_GetConnectionState, null, options, request);
      }
      /// <summary>
      ///Get current state
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> GetConnectionStateAsync(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetConnectionStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Get current state
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> GetConnectionStateAsync(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::CallOptions options)
      {
        // This returns as soon as the call has been started. The reply, or an RpcException, comes
        // from awaiting the returned call object, which should be disposed once it is no longer
        // needed.
        return CallInvoker.AsyncUnaryCall(__Method_GetConnectionState, null, options, request);
      }
      /// <summary>
      ///Subscribe for state updates
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> GetConnectionStateStream(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetConnectionStateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Subscribe for state updates
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.ConnectionStateReply> GetConnectionStateStream(global::BrabeZa.VpnService.Grpc.ConnectionStateRequest request, grpc::CallOptions options)
      {
        // The caller reads replies from ResponseStream until it reports no more items. Cancelling
        // the token, or reaching the deadline, ends the subscription with a Cancelled or
        // DeadlineExceeded status.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetConnectionStateStream, null, options, request);
      }
      /// <summary>
      ///Get current diagnostics
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.DiagnosticsReply GetDiagnostics(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnostics(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Get current diagnostics
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.DiagnosticsReply GetDiagnostics(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        // This blocks like GetConnectionState, so it should not be called from a thread that must
        // stay responsive.
        return CallInvoker.BlockingUnaryCall(__Method_GetDiagnostics, null, options, request);
      }
      /// <summary>
      ///Get current diagnostics
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> GetDiagnosticsAsync(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnosticsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Get current diagnostics
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> GetDiagnosticsAsync(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDiagnostics, null, options, request);
      }
      /// <summary>
      ///Subscribe for diagnostic updates
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> GetDiagnosticsStream(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnosticsStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Subscribe for diagnostic updates
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.DiagnosticsReply> GetDiagnosticsStream(global::BrabeZa.VpnService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        // This is a long-lived subscription. A deadline given in the options applies to the whole
        // stream and not to each update.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetDiagnosticsStream, null, options, request);
      }
      /// <summary>
      ///Connect to VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.ConnectReply Connect(global::BrabeZa.VpnService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Connect(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Connect to VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.ConnectReply Connect(global::BrabeZa.VpnService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        // This blocks until the service answers the connect request. Without a deadline in the
        // options, the wait has no time limit.
        return CallInvoker.BlockingUnaryCall(__Method_Connect, null, options, request);
      }
      /// <summary>
      ///Connect to VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.ConnectReply> ConnectAsync(global::BrabeZa.VpnService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ConnectAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Connect to VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.ConnectReply> ConnectAsync(global::BrabeZa.VpnService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Connect, null, options, request);
      }
      /// <summary>
      ///Disconnect from VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.DisconnectReply Disconnect(global::BrabeZa.VpnService.Grpc.DisconnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Disconnect(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Disconnect from VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.DisconnectReply Disconnect(global::BrabeZa.VpnService.Grpc.DisconnectRequest request, grpc::CallOptions options)
      {
        // This blocks until the service answers the disconnect request. Failures arrive as an
        // RpcException, not as a field in the reply.
        return CallInvoker.BlockingUnaryCall(__Method_Disconnect, null, options, request);
      }
      /// <summary>
      ///Disconnect from VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.DisconnectReply> DisconnectAsync(global::BrabeZa.VpnService.Grpc.DisconnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DisconnectAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Disconnect from VPN
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.DisconnectReply> DisconnectAsync(global::BrabeZa.VpnService.Grpc.DisconnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Disconnect, null, options, request);
      }
      /// <summary>
      ///Ping the server
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.VpnPingReply Ping(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Ping(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Ping the server
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.VpnPingReply Ping(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::CallOptions options)
      {
        // This is a single unary round trip. For repeated results the streaming Pings call uses
        // the same request type.
        return CallInvoker.BlockingUnaryCall(__Method_Ping, null, options, request);
      }
      /// <summary>
      ///Ping the server
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.VpnPingReply> PingAsync(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PingAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Ping the server
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.VpnPingReply> PingAsync(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Ping, null, options, request);
      }
      /// <summary>
      ///Subscribe to pings
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.VpnPingReply> Pings(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Pings(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///Subscribe to pings
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.VpnService.Grpc.VpnPingReply> Pings(global::BrabeZa.VpnService.Grpc.VpnPingRequest request, grpc::CallOptions options)
      {
        // The same VpnPingRequest starts a stream of VpnPingReply items. The stream ends only when
        // the server completes it or the caller cancels.
        return CallInvoker.AsyncServerStreamingCall(__Method_Pings, null, options, request);
      }
      /// <summary>
      ///For testing errors
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateError(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///For testing errors
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::BrabeZa.VpnService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // If the service overrides GenerateError to fail, this blocking call throws that status to
        // the caller as an RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_GenerateError, null, options, request);
      }
      /// <summary>
      ///For testing errors
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateErrorAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///For testing errors
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.VpnService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // This returns immediately, and any error status is raised only when the returned call is
        // awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GenerateError, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override VpnServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this when it derives a new client from an existing one with changed
        // configuration. It must return the derived type so that the copy keeps the VpnService
        // methods.
        return new VpnServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(VpnServiceBase serviceImpl)
    {
      // Every method has to be added here. A method left out is not routed at all, and clients
      // calling it get an Unimplemented status from the server instead of reaching the base-class
      // default.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetConnectionState, serviceImpl.GetConnectionState)
          .AddMethod(__Method_GetConnectionStateStream, serviceImpl.GetConnectionStateStream)
          .AddMethod(__Method_GetDiagnostics, serviceImpl.GetDiagnostics)
          .AddMethod(__Method_GetDiagnosticsStream, serviceImpl.GetDiagnosticsStream)
          .AddMethod(__Method_Connect, serviceImpl.Connect)
          .AddMethod(__Method_Disconnect, serviceImpl.Disconnect)
          .AddMethod(__Method_Ping, serviceImpl.Ping)
          .AddMethod(__Method_Pings, serviceImpl.Pings)
          .AddMethod(__Method_GenerateError, serviceImpl.GenerateError).Build();
    }

    /// <summary>Register service method implementations with a service binder. Useful when customizing the service binding logic.
    /// Note: this method is part of an experimental API that can change or be removed without any prior notice.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static void BindService(grpc::ServiceBinderBase serviceBinder, VpnServiceBase serviceImpl)
    {
      // When serviceImpl is null, each method is registered with a null handler. The binder then
      // receives only the method descriptors, for example to enumerate them, without any
      // implementation being bound.
      serviceBinder.AddMethod(__Method_GetConnectionState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply>(serviceImpl.GetConnectionState));
      // Streaming handlers have to be wrapped in ServerStreamingServerMethod. Registering one as a
      // unary delegate would not match the MethodType in the descriptor.
      serviceBinder.AddMethod(__Method_GetConnectionStateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.VpnService.Grpc.ConnectionStateRequest, global::BrabeZa.VpnService.Grpc.ConnectionStateReply>(serviceImpl.GetConnectionStateStream));
      serviceBinder.AddMethod(__Method_GetDiagnostics, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply>(serviceImpl.GetDiagnostics));
      serviceBinder.AddMethod(__Method_GetDiagnosticsStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.VpnService.Grpc.DiagnosticsRequest, global::BrabeZa.VpnService.Grpc.DiagnosticsReply>(serviceImpl.GetDiagnosticsStream));
      serviceBinder.AddMethod(__Method_Connect, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.VpnService.Grpc.ConnectRequest, global::BrabeZa.VpnService.Grpc.ConnectReply>(serviceImpl.Connect));
      serviceBinder.AddMethod(__Method_Disconnect, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.VpnService.Grpc.DisconnectRequest, global::BrabeZa.VpnService.Grpc.DisconnectReply>(serviceImpl.Disconnect));
      serviceBinder.AddMethod(__Method_Ping, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply>(serviceImpl.Ping));
      serviceBinder.AddMethod(__Method_Pings, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.VpnService.Grpc.VpnPingRequest, global::BrabeZa.VpnService.Grpc.VpnPingReply>(serviceImpl.Pings));
      // The request type here is the well-known Empty type, in line with the GenerateError
      // descriptor.
      serviceBinder.AddMethod(__Method_GenerateError, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.VpnService.Grpc.GenerateErrorReply>(serviceImpl.GenerateError));
    }

  }
}
#endregion
