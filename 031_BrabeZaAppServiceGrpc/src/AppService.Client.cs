#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  public static partial class AppService
  {
    /// <summary>A static field in a generic class exists once per closed type T, so the check runs once per message type.</summary>
    static class __Helper_MessageCache<T>
    {
      /// <summary>
      /// Set when a given closed type T is first used, then read without further reflection.
      /// GetTypeInfo gives reflection access to the IBufferMessage interface type.
      /// IsAssignableFrom(typeof(T)) is true when T is that interface or implements it, and false
      /// for a type such as string.
      /// </summary>
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    public partial class AppServiceClient
    {
      /// <summary>Creates a new client for AppService</summary>
      public AppServiceClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for AppService that uses a custom <c>CallInvoker</c>.</summary>
      public AppServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected AppServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      protected AppServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Convenience overload. The three optional arguments become one CallOptions and the work
      /// moves to the CallOptions overload below, so overriding that overload in a test double also
      /// changes what this one does. With all defaults, no extra headers are sent, no deadline
      /// applies, and the default CancellationToken can never be cancelled.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply SwitchApiHost(global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // A fresh CallOptions is built on every call, so headers, deadline and token given here
        // apply to this call only and never leak into later ones.
        return SwitchApiHost(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// The overload that actually performs the blocking call. Callers who already hold a
      /// CallOptions, for example one with write options or credentials set, use it directly and
      /// skip the packing step above.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply SwitchApiHost(global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest request, grpc::CallOptions options)
      {
        // BlockingUnaryCall holds the calling thread until the single reply arrives and returns
        // it. A non-OK status from the server, a passed deadline or a cancelled token surfaces as
        // an RpcException instead of a reply. The null second argument is the host, so the
        // channel's own target is used.
        return CallInvoker.BlockingUnaryCall(__Method_SwitchApiHost, null, options, request);
      }
      /// <summary>
      /// Async form of the same RPC. It returns at once with an AsyncUnaryCall: await it, or its
      /// ResponseAsync task, for the reply. Dispose it when finished so the resources tied to the
      /// call are released.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply> SwitchApiHostAsync(global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SwitchApiHostAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply> SwitchApiHostAsync(global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest request, grpc::CallOptions options)
      {
        // Example traced through the overload above: a deadline of DateTime.UtcNow.AddSeconds(5)
        // goes into CallOptions. If no reply arrives within five seconds, ResponseAsync faults
        // with an RpcException whose status code is DeadlineExceeded.
        return CallInvoker.AsyncUnaryCall(__Method_SwitchApiHost, null, options, request);
      }
      /// <summary>
      /// Same four-overload pattern as SwitchApiHost, but with its own request and reply types.
      /// Only the descriptor passed to the CallInvoker decides which remote method runs.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply GetCurrentApiEndpoint(global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCurrentApiEndpoint(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply GetCurrentApiEndpoint(global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest request, grpc::CallOptions options)
      {
        // A descriptor whose request and reply types happen to match would still compile in this
        // spot. Each wrapper must therefore stay paired with the descriptor field carrying its own
        // name.
        return CallInvoker.BlockingUnaryCall(__Method_GetCurrentApiEndpoint, null, options, request);
      }
      /// <summary>
      /// Async form. ResponseHeadersAsync on the returned call gives the server's response headers
      /// before the reply itself is read.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply> GetCurrentApiEndpointAsync(global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCurrentApiEndpointAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply> GetCurrentApiEndpointAsync(global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetCurrentApiEndpoint, null, options, request);
      }
      /// <summary>
      /// Takes the well-known Empty message, so callers pass new Empty() and send no fields. The
      /// three optional arguments are packed into CallOptions and forwarded to the
      /// GetAllFeatureFlags overload taking CallOptions, which makes the call.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply GetAllFeatureFlags(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetAllFeatureFlags(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Server-streaming RPC: one ActivationStateRequest goes out and the server may send back any
      /// number of ActivationStateReply messages. There is no blocking form. Read replies by
      /// looping on ResponseStream.MoveNext() and Current until MoveNext returns false.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.ActivationStateReply> GetActivationStateStream(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetActivationStateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.ActivationStateReply> GetActivationStateStream(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::CallOptions options)
      {
        // AsyncServerStreamingCall returns before any reply is read. Disposing it before the
        // stream ends cancels the call. A deadline given here bounds the whole stream, not each
        // message, so a long-lived stream needs no deadline or a generous one.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetActivationStateStream, null, options, request);
      }
      /// <summary>
      /// ActivateWithCode, ActivateWithToken and ActivateWithOemFreeTrial each take their own
      /// request type but all return ActivateReply. Code that handles the reply can be shared by
      /// the three, while each still targets its own descriptor.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithCode(global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithCode(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithCode(global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest request, grpc::CallOptions options)
      {
        // Holds the caller's thread for the whole round trip. A caller on a thread that must stay
        // responsive should prefer ActivateWithCodeAsync.
        return CallInvoker.BlockingUnaryCall(__Method_ActivateWithCode, null, options, request);
      }
      /// <summary>
      /// The returned AsyncUnaryCall can be awaited directly, because it exposes an awaiter over
      /// ResponseAsync.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithCodeAsync(global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithCodeAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithCodeAsync(global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ActivateWithCode, null, options, request);
      }
      /// <summary>
      /// Same shape as ActivateWithCode; only ActivateWithTokenRequest and the
      /// __Method_ActivateWithToken descriptor differ.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithToken(global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithToken(global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest request, grpc::CallOptions options)
      {
        // If the server ends the call with an error status, no ActivateReply is returned; the
        // RpcException carries the status code and detail in its Status property.
        return CallInvoker.BlockingUnaryCall(__Method_ActivateWithToken, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithTokenAsync(global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithTokenAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithTokenAsync(global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ActivateWithToken, null, options, request);
      }
      /// <summary>
      /// Third member of the activation group. It shares ActivateReply with the other two but sends
      /// an ActivateWithOemFreeTrialRequest through __Method_ActivateWithOemFreeTrial.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithOemFreeTrial(global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithOemFreeTrial(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ActivateReply ActivateWithOemFreeTrial(global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_ActivateWithOemFreeTrial, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithOemFreeTrialAsync(global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ActivateWithOemFreeTrialAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithOemFreeTrialAsync(global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest request, grpc::CallOptions options)
      {
        // Cancelling the token given to the overload above makes the pending ResponseAsync fault
        // with StatusCode.Cancelled rather than complete.
        return CallInvoker.AsyncUnaryCall(__Method_ActivateWithOemFreeTrial, null, options, request);
      }
      /// <summary>
      /// Unary call with blocking and async forms. Metadata passed as headers travels with this
      /// call alone, because each convenience overload builds a new CallOptions.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SignOutReply SignOut(global::BrabeZa.AppService.Grpc.SignOutRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SignOut(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SignOutReply SignOut(global::BrabeZa.AppService.Grpc.SignOutRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SignOut, null, options, request);
      }
      /// <summary>
      /// Async sign-out. Faults surface when ResponseAsync is awaited, not when this method
      /// returns.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SignOutReply> SignOutAsync(global::BrabeZa.AppService.Grpc.SignOutRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SignOutAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SignOutReply> SignOutAsync(global::BrabeZa.AppService.Grpc.SignOutRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SignOut, null, options, request);
      }
      /// <summary>
      /// GetSubscription and GetSubscriptionStream share GetSubscriptionRequest and
      /// GetSubscriptionReply but use different descriptors. This unary form yields exactly one
      /// reply, while the stream form can deliver several replies over time.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetSubscriptionReply GetSubscription(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetSubscription(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetSubscriptionReply GetSubscription(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetSubscription, null, options, request);
      }
      /// <summary>
      /// Async one-shot read of the subscription through __Method_GetSubscription.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> GetSubscriptionAsync(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetSubscriptionAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> GetSubscriptionAsync(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetSubscription, null, options, request);
      }
      /// <summary>
      /// Streaming counterpart of GetSubscription. A request message built for the unary form can
      /// be passed here unchanged, since the types are identical.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> GetSubscriptionStream(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetSubscriptionStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> GetSubscriptionStream(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::CallOptions options)
      {
        // Uses __Method_GetSubscriptionStream, not __Method_GetSubscription. Mixing them up would
        // compile, because the message types match, but the descriptor's method type must fit the
        // invoker call it is passed to.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetSubscriptionStream, null, options, request);
      }
      /// <summary>
      /// Connect and RetryConnect take the same ConnectRequest and return ConnectReply. On the
      /// client side they differ only in descriptor, __Method_Connect versus __Method_RetryConnect,
      /// so swapping the two would still compile but reach the other server method.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ConnectReply Connect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Connect(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ConnectReply Connect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Connect, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectReply> ConnectAsync(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ConnectAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectReply> ConnectAsync(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Connect, null, options, request);
      }
      /// <summary>
      /// Blocking RetryConnect. Apart from the descriptor used on the CallOptions overload, it is
      /// built exactly like Connect.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ConnectReply RetryConnect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RetryConnect(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ConnectReply RetryConnect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RetryConnect, null, options, request);
      }
      /// <summary>
      /// Async RetryConnect; the returned call must be awaited or its ResponseAsync observed for
      /// any RpcException to be seen.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectReply> RetryConnectAsync(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RetryConnectAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectReply> RetryConnectAsync(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RetryConnect, null, options, request);
      }
      /// <summary>
      /// Disconnect follows the usual four overloads, with DisconnectRequest and DisconnectReply
      /// bound to __Method_Disconnect.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.DisconnectReply Disconnect(global::BrabeZa.AppService.Grpc.DisconnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Disconnect(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.DisconnectReply Disconnect(global::BrabeZa.AppService.Grpc.DisconnectRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Disconnect, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.DisconnectReply> DisconnectAsync(global::BrabeZa.AppService.Grpc.DisconnectRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DisconnectAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.DisconnectReply> DisconnectAsync(global::BrabeZa.AppService.Grpc.DisconnectRequest request, grpc::CallOptions options)
      {
        // A disconnect started here keeps running after this method returns; disposing the
        // returned call before completion cancels it.
        return CallInvoker.AsyncUnaryCall(__Method_Disconnect, null, options, request);
      }
      /// <summary>
      /// Sends the Empty message. Whatever the server does, a non-OK status comes back as an
      /// RpcException from this blocking form, or as a faulted ResponseAsync from the async form,
      /// with the code and detail on the exception's Status.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateError(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GenerateError, null, options, request);
      }
      /// <summary>
      /// Async form of GenerateError over the same Empty request and GenerateErrorReply.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateErrorAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GenerateError, null, options, request);
      }
      /// <summary>
      /// Ping and Pings share AppPingRequest and AppPingReply. Ping is the unary form returning one
      /// reply; Pings is the server-streaming form.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.AppPingReply Ping(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Ping(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.AppPingReply Ping(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Ping, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.AppPingReply> PingAsync(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PingAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async single ping. The time from this call to ResponseAsync completing covers the full
      /// round trip, including serialization.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.AppPingReply> PingAsync(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Ping, null, options, request);
      }
      /// <summary>
      /// Streaming form of Ping. Each AppPingReply arrives through ResponseStream as the server
      /// sends it, and the loop ends when MoveNext returns false.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.AppPingReply> Pings(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Pings(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.AppPingReply> Pings(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_Pings, null, options, request);
      }
      /// <summary>
      /// GetDiagnostics returns one DiagnosticsReply, while GetDiagnosticsStream below streams
      /// DiagnosticsReply messages for the same DiagnosticsRequest.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.DiagnosticsReply GetDiagnostics(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnostics(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.DiagnosticsReply GetDiagnostics(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetDiagnostics, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.DiagnosticsReply> GetDiagnosticsAsync(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnosticsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async single diagnostics read through __Method_GetDiagnostics.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.DiagnosticsReply> GetDiagnosticsAsync(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDiagnostics, null, options, request);
      }
      /// <summary>
      /// Streaming diagnostics. Replies keep arriving until the server completes the stream, the
      /// deadline passes, or the token from this overload is cancelled.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.DiagnosticsReply> GetDiagnosticsStream(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDiagnosticsStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.DiagnosticsReply> GetDiagnosticsStream(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_GetDiagnosticsStream, null, options, request);
      }
      /// <summary>
      /// Empty goes in and Empty comes back. Success is shown only by the call returning without an
      /// RpcException, since the reply carries no data.
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty SendDiagnostics(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendDiagnostics(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty SendDiagnostics(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SendDiagnostics, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> SendDiagnosticsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendDiagnosticsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async form. Awaiting ResponseAsync is the only way to learn whether the call succeeded,
      /// because the reply is Empty.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> SendDiagnosticsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SendDiagnostics, null, options, request);
      }
      /// <summary>
      /// Streaming form over GetLatestVersionRequest and GetLatestVersionReply, declared ahead of
      /// the unary GetLatestVersion that shares the same types but uses __Method_GetLatestVersion.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> GetLatestVersionStream(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetLatestVersionStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> GetLatestVersionStream(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_GetLatestVersionStream, null, options, request);
      }
      /// <summary>
      /// Blocking single read of the latest version, one reply per call.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetLatestVersionReply GetLatestVersion(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetLatestVersion(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetLatestVersionReply GetLatestVersion(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetLatestVersion, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> GetLatestVersionAsync(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetLatestVersionAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async single read. Its descriptor is __Method_GetLatestVersion, not the streaming
      /// __Method_GetLatestVersionStream used above.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> GetLatestVersionAsync(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetLatestVersion, null, options, request);
      }
      /// <summary>
      /// SendSetupDevicesEmail and SendWebSignInEmail each have the usual four overloads with their
      /// own request and reply types.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply SendSetupDevicesEmail(global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendSetupDevicesEmail(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply SendSetupDevicesEmail(global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SendSetupDevicesEmail, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply> SendSetupDevicesEmailAsync(global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendSetupDevicesEmailAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async form. A failure status comes back on ResponseAsync, not as an exception from this
      /// method.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply> SendSetupDevicesEmailAsync(global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SendSetupDevicesEmail, null, options, request);
      }
      /// <summary>
      /// Blocking form, bound to __Method_SendWebSignInEmail.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply SendWebSignInEmail(global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendWebSignInEmail(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply SendWebSignInEmail(global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SendWebSignInEmail, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply> SendWebSignInEmailAsync(global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendWebSignInEmailAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Async form of SendWebSignInEmail.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply> SendWebSignInEmailAsync(global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SendWebSignInEmail, null, options, request);
      }
      /// <summary>
      /// Blocking call. Headers, deadline and token are packed into CallOptions and passed to the
      /// SignInWithWebToken overload taking CallOptions, which makes the call.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply SignInWithWebToken(global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // A new CallOptions is made per call, so a deadline set for one sign-in attempt does not
        // apply to the next.
        return SignInWithWebToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
    }
  }
}
#endregion
