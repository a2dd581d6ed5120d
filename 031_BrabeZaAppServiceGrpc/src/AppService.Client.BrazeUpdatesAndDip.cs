/*
 * Typed client calls for the app service's content-card, Braze tracking, auto-update, app-window
 * and Dip operations. Each one forwards to the base class's CallInvoker together with that
 * operation's static method descriptor. Every operation has at least one pair of overloads. One
 * takes optional headers, deadline and cancellation token, wraps them in a single CallOptions and
 * delegates. The other takes CallOptions and makes the actual invoke. Unary operations have a
 * blocking form that returns the reply and an async form that returns an AsyncUnaryCall, while the
 * two status streams return an AsyncServerStreamingCall. No fields are declared here, and each
 * call reads only the inherited CallInvoker.
 */
#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  public static partial class AppService
  {
    public partial class AppServiceClient : grpc::ClientBase<AppServiceClient>
    {
      /// <summary>
      /// Content Cards
      /// </summary>
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TriggerContentCardRetrievalAsync(global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Packs the three optional arguments into one CallOptions and hands off to the overload
        // below. Null headers mean no extra metadata, a null deadline means no time limit, and the
        // default token can never be cancelled. For example, TriggerContentCardRetrievalAsync(req,
        // deadline: DateTime.UtcNow.AddSeconds(10)) builds CallOptions(null, that time, none) and
        // returns whatever the CallOptions overload returns.
        return TriggerContentCardRetrievalAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// This overload is for callers that already hold a CallOptions, for instance one with write
      /// options, credentials or a propagation token set, which the three loose parameters above
      /// cannot express.
      /// </summary>
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TriggerContentCardRetrievalAsync(global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest request, grpc::CallOptions options)
      {
        // Starts the call without blocking. The returned AsyncUnaryCall can be awaited directly or
        // through its ResponseAsync task, which completes with the Empty reply or faults with an
        // RpcException when the server returns a non-OK status. The null argument is the host, so
        // the channel's own target is used.
        return CallInvoker.AsyncUnaryCall(__Method_TriggerContentCardRetrieval, null, options, request);
      }
      /// <summary>
      /// Braze
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty TrackBrazeCustomEvent(global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Same packing as in the async form; the overload it calls holds the calling thread until
        // the server answers.
        return TrackBrazeCustomEvent(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Blocking form of the custom-event call. With an Empty reply there is nothing to read back,
      /// so success shows only as the method returning instead of throwing.
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty TrackBrazeCustomEvent(global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest request, grpc::CallOptions options)
      {
        // BlockingUnaryCall waits for the server's answer and throws RpcException on any non-OK
        // status. That includes DeadlineExceeded when the deadline in options passes and Cancelled
        // when the token in options fires.
        return CallInvoker.BlockingUnaryCall(__Method_TrackBrazeCustomEvent, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeCustomEventAsync(global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Async twin of TrackBrazeCustomEvent. Both reach the same __Method_TrackBrazeCustomEvent
        // descriptor, so the two differ only in how the caller waits for the result.
        return TrackBrazeCustomEventAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeCustomEventAsync(global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest request, grpc::CallOptions options)
      {
        // Disposing the returned call before it completes cancels the RPC. In that case the caller
        // cannot tell from this object whether the server received the event.
        return CallInvoker.AsyncUnaryCall(__Method_TrackBrazeCustomEvent, null, options, request);
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty TrackBrazeImpression(global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Impression tracking uses the same four-overload shape as the custom event: two blocking
        // and two async, all sending a TrackBrazeImpressionRequest and receiving Empty.
        return TrackBrazeImpression(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty TrackBrazeImpression(global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest request, grpc::CallOptions options)
      {
        // Runs on the caller's thread, so calling it from a UI thread stalls that thread for the
        // whole round trip; the Async overloads below return before the reply arrives.
        return CallInvoker.BlockingUnaryCall(__Method_TrackBrazeImpression, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeImpressionAsync(global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TrackBrazeImpressionAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeImpressionAsync(global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest request, grpc::CallOptions options)
      {
        // Returns as soon as the call is started. Server errors do not surface here; they appear
        // only when the response task is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_TrackBrazeImpression, null, options, request);
      }
      /// <summary>
      /// Auto-updater
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.UpdatesAvailableReply SearchForUpdates(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The request is Empty, so only the call options carry the caller's choices. For example,
        // a deadline of DateTime.UtcNow.AddSeconds(5) makes the search throw with DeadlineExceeded
        // if no reply arrives within five seconds.
        return SearchForUpdates(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.UpdatesAvailableReply SearchForUpdates(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Returns the UpdatesAvailableReply from the server's single answer.
        // UpdatesAvailableStream further down delivers the same reply type repeatedly over one
        // long-running call.
        return CallInvoker.BlockingUnaryCall(__Method_SearchForUpdates, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> SearchForUpdatesAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SearchForUpdatesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> SearchForUpdatesAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Await the returned call to get the UpdatesAvailableReply. Its ResponseHeadersAsync task
        // can be read first if the server's metadata is needed before the body.
        return CallInvoker.AsyncUnaryCall(__Method_SearchForUpdates, null, options, request);
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty PerformForegroundUpdate(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // PerformForegroundUpdate takes and returns Empty, so the only outcome the caller sees is
        // whether the call completes or throws.
        return PerformForegroundUpdate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty PerformForegroundUpdate(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // If options carry no deadline, this blocking call waits for as long as the server keeps
        // the call open before returning or throwing.
        return CallInvoker.BlockingUnaryCall(__Method_PerformForegroundUpdate, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> PerformForegroundUpdateAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PerformForegroundUpdateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> PerformForegroundUpdateAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Cancelling the token inside options ends the client's wait with an RpcException whose
        // status is Cancelled; what the server does with work already under way is outside this
        // method.
        return CallInvoker.AsyncUnaryCall(__Method_PerformForegroundUpdate, null, options, request);
      }
      /// <summary>
      /// for now we don't have any request parameters
      /// but currently there is a protobuf error for streams that have zero arguments
      /// so we're using google.protobuf.empty
      /// </summary>
      public virtual global::Grpc.Core.AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> UpdatesAvailableStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The stream has no blocking form. Like the other overloads that take headers, deadline
        // and token, this one only bundles them into CallOptions and delegates.
        return UpdatesAvailableStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> UpdatesAvailableStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Returns at once with an AsyncServerStreamingCall. Replies are read by looping on
        // ResponseStream.MoveNext and Current until MoveNext returns false when the server closes
        // the stream. A deadline bounds the whole stream rather than each message, so a ten-second
        // deadline ends the subscription after ten seconds even while updates are still arriving.
        // Cancelling the token or disposing the call also ends the stream.
        return CallInvoker.AsyncServerStreamingCall(__Method_UpdatesAvailableStream, null, options, request);
      }
      /// <summary>
      /// AppWindowsManager
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply SetAppWindowToUsedState(global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // SetAppWindowToUsedState is the app-window call that returns a typed reply; its release
        // counterpart below returns Empty.
        return SetAppWindowToUsedState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply SetAppWindowToUsedState(global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest request, grpc::CallOptions options)
      {
        // Blocks until the SetAppWindowToUsedStateReply arrives and returns it as received,
        // throwing RpcException instead if the server reports failure.
        return CallInvoker.BlockingUnaryCall(__Method_SetAppWindowToUsedState, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply> SetAppWindowToUsedStateAsync(global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetAppWindowToUsedStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply> SetAppWindowToUsedStateAsync(global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest request, grpc::CallOptions options)
      {
        // The async form reaches the same descriptor. Its ResponseAsync task completes with the
        // same reply type the blocking form returns.
        return CallInvoker.AsyncUnaryCall(__Method_SetAppWindowToUsedState, null, options, request);
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty ReleaseAppWindowFromUsedState(global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Release takes its own ReleaseAppWindowFromUsedStateRequest rather than reusing the set
        // request, so what it sends is defined by that message type alone.
        return ReleaseAppWindowFromUsedState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty ReleaseAppWindowFromUsedState(global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest request, grpc::CallOptions options)
      {
        // Failure arrives as an RpcException rather than a return value, because the Empty reply
        // has no field that could carry an error.
        return CallInvoker.BlockingUnaryCall(__Method_ReleaseAppWindowFromUsedState, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> ReleaseAppWindowFromUsedStateAsync(global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ReleaseAppWindowFromUsedStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> ReleaseAppWindowFromUsedStateAsync(global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest request, grpc::CallOptions options)
      {
        // Starts the release without waiting. Awaiting the returned call is the only way to learn
        // whether the server accepted it.
        return CallInvoker.AsyncUnaryCall(__Method_ReleaseAppWindowFromUsedState, null, options, request);
      }
      /// <summary>
      /// Dip
      /// </summary>
      public virtual global::BrabeZa.AppService.Grpc.GetAllDipInformationReply GetAllDipInformation(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Every GetAllDipInformation call sends the same Empty request, so the content of the
        // GetAllDipInformationReply depends only on the server side and the call's metadata.
        return GetAllDipInformation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetAllDipInformationReply GetAllDipInformation(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Blocks the caller until the full GetAllDipInformationReply is received and returns it.
        return CallInvoker.BlockingUnaryCall(__Method_GetAllDipInformation, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllDipInformationReply> GetAllDipInformationAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetAllDipInformationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetAllDipInformationReply> GetAllDipInformationAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetAllDipInformation, null, options, request);
      }
      public virtual global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply GetSupportedDipLocations(global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Unlike GetAllDipInformation, this query sends a GetSupportedDipLocationsRequest, so the
        // caller's input is part of what the server answers.
        return GetSupportedDipLocations(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply GetSupportedDipLocations(global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetSupportedDipLocations, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply> GetSupportedDipLocationsAsync(global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetSupportedDipLocationsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply> GetSupportedDipLocationsAsync(global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest request, grpc::CallOptions options)
      {
        // Returns an AsyncUnaryCall whose response task yields the GetSupportedDipLocationsReply
        // or faults with RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_GetSupportedDipLocations, null, options, request);
      }
      public virtual global::BrabeZa.AppService.Grpc.SetUpDipLocationReply SetUpDipLocation(global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // SetUpDipLocation, UnlockDip and ResetDipMock below keep the same overload layout; they
        // differ only in the descriptor used and the message types.
        return SetUpDipLocation(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.SetUpDipLocationReply SetUpDipLocation(global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest request, grpc::CallOptions options)
      {
        // Waits for the SetUpDipLocationReply. If the deadline in options passes first, it throws
        // with DeadlineExceeded rather than returning a partial reply.
        return CallInvoker.BlockingUnaryCall(__Method_SetUpDipLocation, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetUpDipLocationReply> SetUpDipLocationAsync(global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetUpDipLocationAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.SetUpDipLocationReply> SetUpDipLocationAsync(global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SetUpDipLocation, null, options, request);
      }
      public virtual global::BrabeZa.AppService.Grpc.UnlockDipReply UnlockDip(global::BrabeZa.AppService.Grpc.UnlockDipRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // UnlockDip sends an UnlockDipRequest and receives an UnlockDipReply; both forms share the
        // __Method_UnlockDip descriptor.
        return UnlockDip(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.UnlockDipReply UnlockDip(global::BrabeZa.AppService.Grpc.UnlockDipRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_UnlockDip, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.UnlockDipReply> UnlockDipAsync(global::BrabeZa.AppService.Grpc.UnlockDipRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UnlockDipAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.UnlockDipReply> UnlockDipAsync(global::BrabeZa.AppService.Grpc.UnlockDipRequest request, grpc::CallOptions options)
      {
        // Non-blocking form of UnlockDip. Errors show up only when the returned call is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_UnlockDip, null, options, request);
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty ResetDipMock(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // ResetDipMock takes and returns Empty, so success shows only as the call finishing
        // without an RpcException.
        return ResetDipMock(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty ResetDipMock(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_ResetDipMock, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> ResetDipMockAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ResetDipMockAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> ResetDipMockAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ResetDipMock, null, options, request);
      }
      public virtual global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply RefreshDipSubscriptions(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // RefreshDipSubscriptions also sends Empty, but unlike ResetDipMock it gets a typed
        // RefreshDipSubscriptionsReply back.
        return RefreshDipSubscriptions(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply RefreshDipSubscriptions(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RefreshDipSubscriptions, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply> RefreshDipSubscriptionsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RefreshDipSubscriptionsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncUnaryCall<global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply> RefreshDipSubscriptionsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Starts the refresh and returns immediately. The reply is available once the returned
        // call's response task completes.
        return CallInvoker.AsyncUnaryCall(__Method_RefreshDipSubscriptions, null, options, request);
      }
      public virtual global::Grpc.Core.AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply> GetDedicatedIpStatusStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This is the second server stream in this client; it streams
        // GetDedicatedIpStatusStreamReply messages for an Empty request.
        return GetDedicatedIpStatusStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Grpc.Core.AsyncServerStreamingCall<global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply> GetDedicatedIpStatusStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Read and end this stream the same way as UpdatesAvailableStream: loop on
        // ResponseStream.MoveNext, and stop early by cancelling the token or disposing the
        // returned call.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetDedicatedIpStatusStream, null, options, request);
      }
      /// <summary>
      /// ClientBase&lt;AppServiceClient&gt; declares this method abstract, so the override is
      /// required. The base class calls it to build another client of this exact type from a
      /// changed configuration, for example when WithHost is used.
      /// </summary>
      protected override AppServiceClient NewInstance(grpc::ClientBase.ClientBaseConfiguration configuration)
      {
        // The new client is built only from the configuration passed in, which supplies the call
        // invoker it will use for every method above.
        return new AppServiceClient(configuration);
      }
    }

  }
}
#endregion
