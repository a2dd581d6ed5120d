/*
 * Adds six unary RPCs to the system service's gRPC contract and wires them into both the client
 * stub and server registration. Five message marshallers, together with the Empty and
 * NewFilterResult marshallers, feed one method descriptor per RPC. Client overloads hand a
 * descriptor to the CallInvoker, while the two registration helpers pair the same descriptors with
 * SystemServiceBase handlers. Server methods that are not overridden reply with an Unimplemented
 * status. Being static readonly, the marshallers and descriptors are built once per process and
 * shared by every client and service instance.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.SystemService.Grpc {
  /// <summary>
  /// The earlier generation's filter RPCs (ClearAndBlockAll, AllowVpnDns, BlockDns, AllowDnsOnInterface,
  /// AllowSpecificProtocol, AllowSpecificSource), kept beside the newer ones so that the service
  /// implementation (004) and the app's network lock (002) that use them still bind and call.
  /// </summary>
  public static partial class SystemService
  {
    /// <summary>
    /// Each marshaller serializes through the class's shared message helper and deserializes with
    /// the message type's Parser. These fields must stay above the method descriptors, because
    /// static initializers in one declaration run in text order and a descriptor built first would
    /// capture a null marshaller.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowVpnDnsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest.Parser));
    /// <summary>
    /// AllowVpnDns is the only RPC here with its own response type, so this is the only response
    /// marshaller; the other five answer with NewFilterResult.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse> __Marshaller_BrabeZa_SystemService_Grpc_AllowVpnDnsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse.Parser));
    /// <summary>
    /// Request marshallers exist only for RPCs that take an argument; ClearAndBlockAll and BlockDns
    /// send Empty and reuse the Empty marshaller.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowDnsOnInterfaceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificProtocolRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificSourceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest.Parser));

    /// <summary>
    /// Each descriptor joins the call type, the service name and a method name; service and method
    /// name together form the route, so renaming the string stops calls reaching a server that
    /// still uses the old name.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_ClearAndBlockAll = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ClearAndBlockAll",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    /// <summary>
    /// The generic arguments tie the request and response marshallers to their message types, so a
    /// mismatched marshaller fails to compile rather than misparsing at run time.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest, global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse> __Method_AllowVpnDns = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest, global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowVpnDns",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowVpnDnsRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_AllowVpnDnsResponse);

    /// <summary>
    /// BlockDns has the same Empty-in, NewFilterResult-out shape as ClearAndBlockAll, so the two
    /// descriptors differ only in their method name.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_BlockDns = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BlockDns",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    /// <summary>
    /// AllowDnsOnInterface carries its own request message but, like the two Empty-argument calls,
    /// answers with NewFilterResult.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowDnsOnInterface = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowDnsOnInterface",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowDnsOnInterfaceRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    /// <summary>
    /// Same request-in, NewFilterResult-out shape, with its own request marshaller.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowSpecificProtocol = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowSpecificProtocol",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificProtocolRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    /// <summary>
    /// Adding another RPC needs a marshaller for any new message type, a descriptor here, a base
    /// method, the four client overloads and an entry in both registration helpers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowSpecificSource = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowSpecificSource",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificSourceRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    public abstract partial class SystemServiceBase
    {
      /// <summary>
      /// A service that does not override this still registers it, and answers every call with
      /// StatusCode.Unimplemented and an empty detail string.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> ClearAndBlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        // The gRPC server turns a thrown RpcException into the call's status, so the caller sees
        // this status in place of a response.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// An override receives the decoded request and the call context, and returns the response as
      /// a task; throwing an RpcException from it sends a chosen status instead.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse> AllowVpnDns(global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty, so an override has no input beyond the call context.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Same Unimplemented default; the RPC stays callable over the wire but fails until a
      /// subclass overrides it.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowDnsOnInterface(global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificProtocol(global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Last of the six server defaults; each one behaves the same until overridden.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificSource(global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    public partial class SystemServiceClient
    {
      /// <summary>
      /// Packs headers, deadline and token into a CallOptions and delegates, so every synchronous
      /// call for this RPC goes through one path; a null deadline sets no time limit.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult ClearAndBlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ClearAndBlockAll(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Blocks the calling thread for the whole round trip; a non-OK status from the server
      /// surfaces as an RpcException.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult ClearAndBlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // A null host lets the channel use its own target; no override of the host is made per
        // call.
        return CallInvoker.BlockingUnaryCall(__Method_ClearAndBlockAll, null, options, request);
      }
      /// <summary>
      /// Same packing as the blocking form, but the call runs asynchronously.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> ClearAndBlockAllAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ClearAndBlockAllAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// The returned AsyncUnaryCall can be awaited for the response and also exposes response
      /// headers, status and trailers; disposing it before completion cancels the call.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> ClearAndBlockAllAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ClearAndBlockAll, null, options, request);
      }
      /// <summary>
      /// The AllowVpnDns overloads mirror the ClearAndBlockAll set but take a request message and
      /// yield AllowVpnDnsResponse.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse AllowVpnDns(global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowVpnDns(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Holds the calling thread until the reply arrives, so a slow system service stalls the
      /// caller for that long unless a deadline is set.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse AllowVpnDns(global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowVpnDns, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse> AllowVpnDnsAsync(global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowVpnDnsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Cancelling the token carried in options ends the call with a Cancelled status, which
      /// surfaces as an RpcException when awaited.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse> AllowVpnDnsAsync(global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowVpnDns, null, options, request);
      }
      /// <summary>
      /// BlockDns overloads take an Empty request, just as the ClearAndBlockAll overloads do.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockDns(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_BlockDns, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockDnsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// All async forms hand the same descriptor to the CallInvoker, so interceptors on the
      /// invoker see every call to this RPC.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BlockDns, null, options, request);
      }
      /// <summary>
      /// Same four-overload pattern for AllowDnsOnInterface, with its own request type and a
      /// NewFilterResult reply.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowDnsOnInterface(global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowDnsOnInterface(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowDnsOnInterface(global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowDnsOnInterface, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowDnsOnInterfaceAsync(global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowDnsOnInterfaceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowDnsOnInterfaceAsync(global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowDnsOnInterface, null, options, request);
      }
      /// <summary>
      /// Same four-overload pattern for AllowSpecificProtocol.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificProtocol(global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificProtocol(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificProtocol(global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowSpecificProtocol, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificProtocolAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificProtocolAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificProtocolAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowSpecificProtocol, null, options, request);
      }
      /// <summary>
      /// Same four-overload pattern for AllowSpecificSource; being virtual, each overload can be
      /// overridden by a test double.
      /// </summary>
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificSource(global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificSource(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificSource(global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowSpecificSource, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificSourceAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificSourceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificSourceAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowSpecificSource, null, options, request);
      }
    }

    /// <summary>
    /// Chains one AddMethod per RPC onto the given builder and returns it, so the caller can keep
    /// adding the contract's other methods. Handlers are bound as method groups on serviceImpl, so
    /// overrides are reached through virtual dispatch.
    /// </summary>
    static grpc::ServerServiceDefinition.Builder __Helper_AddUnionMethods(grpc::ServerServiceDefinition.Builder builder, SystemServiceBase serviceImpl)
    {
      // Each AddMethod returns the builder, which lets the six registrations form one expression.
      return builder
          .AddMethod(__Method_ClearAndBlockAll, serviceImpl.ClearAndBlockAll)
          .AddMethod(__Method_AllowVpnDns, serviceImpl.AllowVpnDns)
          .AddMethod(__Method_BlockDns, serviceImpl.BlockDns)
          .AddMethod(__Method_AllowDnsOnInterface, serviceImpl.AllowDnsOnInterface)
          .AddMethod(__Method_AllowSpecificProtocol, serviceImpl.AllowSpecificProtocol)
          .AddMethod(__Method_AllowSpecificSource, serviceImpl.AllowSpecificSource);
    }

    /// <summary>
    /// Registers the same six descriptors through a binder; unlike the builder helper, it copes
    /// with a null service instance.
    /// </summary>
    static void __Helper_BindUnionMethods(grpc::ServiceBinderBase serviceBinder, SystemServiceBase serviceImpl)
    {
      // With a null service, every method is still registered, with a null handler, so the binder
      // learns the descriptors without an instance; otherwise each handler is wrapped in an
      // explicitly typed UnaryServerMethod delegate.
      serviceBinder.AddMethod(__Method_ClearAndBlockAll, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.ClearAndBlockAll));
      serviceBinder.AddMethod(__Method_AllowVpnDns, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowVpnDnsRequest, global::BrabeZa.SystemService.Grpc.AllowVpnDnsResponse>(serviceImpl.AllowVpnDns));
      serviceBinder.AddMethod(__Method_BlockDns, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.BlockDns));
      serviceBinder.AddMethod(__Method_AllowDnsOnInterface, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowDnsOnInterfaceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowDnsOnInterface));
      serviceBinder.AddMethod(__Method_AllowSpecificProtocol, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowSpecificProtocolRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowSpecificProtocol));
      // Leaving an RPC out of either helper leaves it unrouted on the server, so client calls to
      // it fail with Unimplemented even when the service overrides it.
      serviceBinder.AddMethod(__Method_AllowSpecificSource, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowSpecificSourceRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowSpecificSource));
    }
  }
}
#endregion
