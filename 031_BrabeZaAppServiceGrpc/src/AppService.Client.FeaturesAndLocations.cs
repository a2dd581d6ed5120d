/*
 * Client-side calls for a gRPC service that reads feature flags and feature values, applies
 * feature overrides, and reports VPN root data, connection state, locations and activation state.
 * Every call reaches the server through the CallInvoker inherited from ClientBase, passing a
 * method descriptor, a null host, a CallOptions value and the request message. Overloads that take
 * headers, deadline and cancellation token only wrap them in a CallOptions and forward to the
 * matching CallOptions overload, so each call's real work sits in one place. Plain methods block
 * the calling thread, Async methods return an AsyncUnaryCall, and Stream methods return an
 * AsyncServerStreamingCall from which the caller pulls a sequence of replies.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  public static partial class AppService
  {
    public partial class AppServiceClient : grpc::ClientBase<AppServiceClient> {
      /// <summary>
      /// Blocking read of the feature-flag list: the calling thread waits until the reply arrives
      /// or the call fails, and a non-OK status is raised as an RpcException rather than returned
      /// as a null reply. Only a CallOptions overload exists for this blocking form, so a caller
      /// who wants headers or a deadline must build that struct first.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply GetAllFeatureFlags(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // The null second argument is the host, and with null the channel's own target is used.
        // __Method_GetAllFeatureFlags must be typed with Empty as request and
        // GetAllFeatureFlagsReply as response, or this line does not compile.
        return CallInvoker.BlockingUnaryCall(__Method_GetAllFeatureFlags, null, options, request);
      }
      /// <summary>
      /// With the defaults, null headers add no metadata, a null deadline leaves the call with no
      /// time limit, and the default token never cancels, so a server that never answers keeps the
      /// returned call pending.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply> GetAllFeatureFlagsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Packs the three loose parameters into one CallOptions and hands off; any change to how
        // the call is issued belongs only in the overload below.
        return GetAllFeatureFlagsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// The returned AsyncUnaryCall can be awaited directly for the reply; disposing it before
      /// completion cancels the call from the client side.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply> GetAllFeatureFlagsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // Starts the call and returns at once without waiting for the server; failures show up
        // only when the result is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetAllFeatureFlags, null, options, request);
      }
      /// <summary>
      /// The request is Empty, so every call sends the same message and the reply depends only on
      /// server state and whatever metadata the options carry. Being virtual, this and every other
      /// method here can be overridden by a subclass, such as a test double returning fixed
      /// replies.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetAllFeaturesReply GetAllFeatures(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Example: GetAllFeatures(new Empty(), deadline: DateTime.UtcNow.AddSeconds(5)) becomes
        // CallOptions(null, that time, default token); if the server needs longer than five
        // seconds the call throws an RpcException with status DeadlineExceeded.
        return GetAllFeatures(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetAllFeaturesReply GetAllFeatures(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // Same blocking path as the feature-flag read; only the descriptor and the reply type
        // differ.
        return CallInvoker.BlockingUnaryCall(__Method_GetAllFeatures, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> GetAllFeaturesAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload below, so headers, deadline and token behave
        // exactly as in the blocking form.
        return GetAllFeaturesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> GetAllFeaturesAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // Returns before any network result is known; awaiting the call yields the
        // GetAllFeaturesReply or throws the RpcException for a failed status.
        return CallInvoker.AsyncUnaryCall(__Method_GetAllFeatures, null, options, request);
      }
      /// <summary>
      /// Unlike the two list reads above, this call takes a request message, so the caller chooses
      /// what is asked for; the value comes back inside a GetStringFeatureValueReply, not as a bare
      /// string.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply GetStringFeatureValue(global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetStringFeatureValue(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply GetStringFeatureValue(global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest request, grpc::CallOptions options) {
        // A null request is not checked here, so whatever the invoker does with it decides the
        // outcome.
        return CallInvoker.BlockingUnaryCall(__Method_GetStringFeatureValue, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply> GetStringFeatureValueAsync(global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Thin wrapper: builds CallOptions from the loose parameters and delegates, keeping one
        // code path for the asynchronous string-value read.
        return GetStringFeatureValueAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply> GetStringFeatureValueAsync(global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest request, grpc::CallOptions options) {
        // The request object is handed to the invoker as is; changing it after this call returns
        // does not belong to a defined contract, so build a fresh request per call.
        return CallInvoker.AsyncUnaryCall(__Method_GetStringFeatureValue, null, options, request);
      }
      /// <summary>
      /// The reply is Empty, so success is known only from the absence of an exception. The request
      /// type is RefreshFeaturesRequest from BrabeZa.Common.Shared, not a type from this namespace.
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty OverrideFeatures(global::BrabeZa.Common.Shared.RefreshFeaturesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload, so a deadline set here bounds how long the caller
        // waits for the server to accept the override.
        return OverrideFeatures(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty OverrideFeatures(global::BrabeZa.Common.Shared.RefreshFeaturesRequest request, grpc::CallOptions options) {
        // Follows the same null-host BlockingUnaryCall path as the other unary calls; only the
        // descriptor and request type are different.
        return CallInvoker.BlockingUnaryCall(__Method_OverrideFeatures, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> OverrideFeaturesAsync(global::BrabeZa.Common.Shared.RefreshFeaturesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Same wrapping of headers, deadline and token as elsewhere, ending in the CallOptions
        // overload below.
        return OverrideFeaturesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> OverrideFeaturesAsync(global::BrabeZa.Common.Shared.RefreshFeaturesRequest request, grpc::CallOptions options) {
        // Awaiting the returned call yields only Empty, so the await serves to observe completion
        // or an RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_OverrideFeatures, null, options, request);
      }
      /// <summary>
      /// Single request, single reply: returns one VpnRootReply as a snapshot, in contrast with the
      /// update stream further down that reuses the same request type.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.VpnRootReply GetVpnRoot(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetVpnRoot(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.VpnRootReply GetVpnRoot(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::CallOptions options) {
        // Blocks until the one VpnRootReply arrives; repeated calls are independent and share no
        // state in this client.
        return CallInvoker.BlockingUnaryCall(__Method_GetVpnRoot, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.VpnRootReply> GetVpnRootAsync(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Delegates to the CallOptions overload after packing headers, deadline and token.
        return GetVpnRootAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.VpnRootReply> GetVpnRootAsync(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::CallOptions options) {
        // Asynchronous form of the snapshot read; await the call for the VpnRootReply.
        return CallInvoker.AsyncUnaryCall(__Method_GetVpnRoot, null, options, request);
      }
      /// <summary>
      /// Takes the same VpnRootRequest as GetVpnRoot, but the server may send many VpnRootReply
      /// messages over one call. Read them with ResponseStream.MoveNext until it returns false. A
      /// deadline here limits the whole stream, not each message, so a deadline on a long-lived
      /// update stream ends it with DeadlineExceeded.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.VpnRootReply> GetVpnRootUpdateStream(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetVpnRootUpdateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.VpnRootReply> GetVpnRootUpdateStream(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::CallOptions options) {
        // Sends the single request and returns immediately; messages are pulled by the caller, and
        // disposing the returned call cancels the stream.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetVpnRootUpdateStream, null, options, request);
      }
      /// <summary>
      /// One-shot read of connection state; the Stream variant below uses the same request and
      /// reply types for continuous updates.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ConnectionStateReply GetConnectionState(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetConnectionState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ConnectionStateReply GetConnectionState(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::CallOptions options) {
        // Blocks the calling thread until the ConnectionStateReply arrives or the call fails.
        return CallInvoker.BlockingUnaryCall(__Method_GetConnectionState, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectionStateReply> GetConnectionStateAsync(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Builds CallOptions from the loose parameters and forwards to the overload below.
        return GetConnectionStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ConnectionStateReply> GetConnectionStateAsync(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::CallOptions options) {
        // Asynchronous one-shot read; the AsyncUnaryCall yields a single ConnectionStateReply when
        // awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetConnectionState, null, options, request);
      }
      /// <summary>
      /// Server-streaming form: each element read from ResponseStream is a full
      /// ConnectionStateReply. Cancelling the token ends the stream, and the pending MoveNext then
      /// throws an RpcException with status Cancelled.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.ConnectionStateReply> GetConnectionStateStream(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetConnectionStateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.ConnectionStateReply> GetConnectionStateStream(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::CallOptions options) {
        // Uses the streaming descriptor __Method_GetConnectionStateStream, not the unary one, so
        // the two calls reach different server methods despite sharing message types.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetConnectionStateStream, null, options, request);
      }
      /// <summary>
      /// Unary read of the current location; pair it with the Stream variant when changes must be
      /// followed rather than polled.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetCurrentLocationReply GetCurrentLocation(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetCurrentLocation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetCurrentLocationReply GetCurrentLocation(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::CallOptions options) {
        // Blocking path; a failed status surfaces as an RpcException thrown from this call.
        return CallInvoker.BlockingUnaryCall(__Method_GetCurrentLocation, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> GetCurrentLocationAsync(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetCurrentLocationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> GetCurrentLocationAsync(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::CallOptions options) {
        // Asynchronous unary path through the same invoker, returning before the reply is known.
        return CallInvoker.AsyncUnaryCall(__Method_GetCurrentLocation, null, options, request);
      }
      /// <summary>
      /// Streams GetCurrentLocationReply messages for one request; the caller keeps calling
      /// MoveNext until it returns false or the call is cancelled.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> GetCurrentLocationStream(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetCurrentLocationStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> GetCurrentLocationStream(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::CallOptions options) {
        // Streaming descriptor distinct from __Method_GetCurrentLocation; swapping them would bind
        // the wrong call shape.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetCurrentLocationStream, null, options, request);
      }
      /// <summary>
      /// Write-style call that sends the chosen location in SetCurrentLocationRequest and returns a
      /// SetCurrentLocationReply; a new value read later through GetCurrentLocation depends on the
      /// server.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SetCurrentLocationReply SetCurrentLocation(global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return SetCurrentLocation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SetCurrentLocationReply SetCurrentLocation(global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest request, grpc::CallOptions options) {
        // Blocks until the server answers; with no deadline the caller can wait indefinitely.
        return CallInvoker.BlockingUnaryCall(__Method_SetCurrentLocation, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetCurrentLocationReply> SetCurrentLocationAsync(global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return SetCurrentLocationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetCurrentLocationReply> SetCurrentLocationAsync(global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest request, grpc::CallOptions options) {
        // Asynchronous form of the update; await it to know the server has replied.
        return CallInvoker.AsyncUnaryCall(__Method_SetCurrentLocation, null, options, request);
      }
      /// <summary>
      /// Recent-locations read with unary, async and streaming forms, all sharing
      /// GetRecentLocationsRequest and GetRecentLocationsReply.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetRecentLocationsReply GetRecentLocations(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetRecentLocations(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetRecentLocationsReply GetRecentLocations(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_GetRecentLocations, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> GetRecentLocationsAsync(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetRecentLocationsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> GetRecentLocationsAsync(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_GetRecentLocations, null, options, request);
      }
      /// <summary>
      /// Streaming form: each message is a whole GetRecentLocationsReply, not a single list entry,
      /// so each read replaces what was read before rather than adding to it.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> GetRecentLocationsStream(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetRecentLocationsStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> GetRecentLocationsStream(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::CallOptions options) {
        // Uses __Method_GetRecentLocationsStream, kept separate from the unary descriptor.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetRecentLocationsStream, null, options, request);
      }
      /// <summary>
      /// Favorite-locations read; the same three call forms as the recent and current location
      /// reads.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply GetFavoriteLocations(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetFavoriteLocations(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply GetFavoriteLocations(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::CallOptions options) {
        // Blocking read returning one GetFavoriteLocationsReply.
        return CallInvoker.BlockingUnaryCall(__Method_GetFavoriteLocations, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> GetFavoriteLocationsAsync(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetFavoriteLocationsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> GetFavoriteLocationsAsync(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_GetFavoriteLocations, null, options, request);
      }
      /// <summary>
      /// Server-streaming favorites: read replies in a loop, and dispose the call to stop
      /// receiving.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> GetFavoriteLocationsStream(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetFavoriteLocationsStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> GetFavoriteLocationsStream(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::CallOptions options) {
        // Streaming descriptor for favorites; the request is sent once when this returns.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetFavoriteLocationsStream, null, options, request);
      }
      /// <summary>
      /// Unary read of the smart location, with the same request and reply types reused by the
      /// streaming form below.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetSmartLocationReply GetSmartLocation(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetSmartLocation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetSmartLocationReply GetSmartLocation(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::CallOptions options) {
        // Blocks the calling thread until the reply arrives or the call fails.
        return CallInvoker.BlockingUnaryCall(__Method_GetSmartLocation, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> GetSmartLocationAsync(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetSmartLocationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> GetSmartLocationAsync(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_GetSmartLocation, null, options, request);
      }
      /// <summary>
      /// Streaming smart-location updates; a deadline ends the whole stream, so long-lived readers
      /// normally leave it null and cancel through the token instead.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> GetSmartLocationStream(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetSmartLocationStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> GetSmartLocationStream(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::CallOptions options) {
        // Returns at once with the call object; no reply exists until the caller reads the stream.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetSmartLocationStream, null, options, request);
      }
      /// <summary>
      /// Sends SetFavoriteLocationRequest and returns SetFavoriteLocationReply; whether the
      /// favorites lists change is decided by the server.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply SetFavoriteLocation(global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return SetFavoriteLocation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply SetFavoriteLocation(global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest request, grpc::CallOptions options) {
        // Same blocking unary path as the other write-style calls.
        return CallInvoker.BlockingUnaryCall(__Method_SetFavoriteLocation, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply> SetFavoriteLocationAsync(global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return SetFavoriteLocationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply> SetFavoriteLocationAsync(global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest request, grpc::CallOptions options) {
        // Asynchronous favorite update; await the call to see completion or the RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_SetFavoriteLocation, null, options, request);
      }
      /// <summary>
      /// Takes Empty like the feature reads, so the request carries no selection and the result
      /// depends on server state only.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetDipLocationsReply GetDipLocations(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetDipLocations(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetDipLocationsReply GetDipLocations(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // Blocking read of the GetDipLocationsReply through __Method_GetDipLocations.
        return CallInvoker.BlockingUnaryCall(__Method_GetDipLocations, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetDipLocationsReply> GetDipLocationsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetDipLocationsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetDipLocationsReply> GetDipLocationsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options) {
        // Asynchronous form; no streaming variant exists for this call, so changes can only be
        // seen by calling again.
        return CallInvoker.AsyncUnaryCall(__Method_GetDipLocations, null, options, request);
      }
      /// <summary>
      /// Unary read of activation state, with blocking and asynchronous forms only.
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.ActivationStateReply GetActivationState(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetActivationState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.ActivationStateReply GetActivationState(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::CallOptions options) {
        // Blocks until the ActivationStateReply arrives; a non-OK status throws instead of
        // returning.
        return CallInvoker.BlockingUnaryCall(__Method_GetActivationState, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivationStateReply> GetActivationStateAsync(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return GetActivationStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.AppService.Grpc.ActivationStateReply> GetActivationStateAsync(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::CallOptions options) {
        // Last asynchronous wrapper; like every method here it passes a null host and the caller's
        // CallOptions to the inherited invoker.
        return CallInvoker.AsyncUnaryCall(__Method_GetActivationState, null, options, request);
      }
    }
  }
}
#endregion
