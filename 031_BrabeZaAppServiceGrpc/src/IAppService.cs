/*
 * Declares the server-side contract of an application gRPC service covering API endpoint
 * selection, VPN connection and locations, activation and sign-in, subscription, parameters,
 * diagnostics, notifications and in-app messaging. Every method takes a request message plus the
 * Grpc.Core ServerCallContext. Unary methods return a Task of one reply. Server-streaming methods
 * instead get an IServerStreamWriter and return a plain Task. Most queries come as a unary and
 * streaming pair sharing one request type, so a client can read a value once or subscribe to its
 * updates.
 */
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using BrabeZa.Common.Shared;

namespace BrabeZa.AppService.Grpc {
    /// <summary>
    /// In streaming methods, replies go out through responseStream.WriteAsync, and the stream stays
    /// open until the returned Task completes. An implementation meant to keep pushing updates
    /// therefore keeps its Task pending and can watch context.CancellationToken to stop when the
    /// client cancels or disconnects.
    /// </summary>
    public interface IAppService {
        /// <summary>
        /// Named SwitchApiHost while its request and reply types say ApiEndpoint; the value it
        /// changes is the one GetCurrentApiEndpoint reports by its types' naming.
        /// </summary>
        Task<SwitchApiEndpointReply> SwitchApiHost(SwitchApiEndpointRequest request, ServerCallContext context);

        Task<GetCurrentApiEndpointReply> GetCurrentApiEndpoint(GetCurrentApiEndpointRequest request, ServerCallContext context);

        Task<VpnRootReply> GetVpnRoot(VpnRootRequest request, ServerCallContext context);

        /// <summary>
        /// Streaming counterpart of GetVpnRoot with the same VpnRootRequest; each VpnRootReply
        /// written is one full reply, not a delta the client must merge.
        /// </summary>
        Task GetVpnRootUpdateStream(VpnRootRequest request, IServerStreamWriter<VpnRootReply> responseStream, ServerCallContext context);

        Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request, ServerCallContext context);

        Task GetConnectionStateStream(ConnectionStateRequest request, IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context);

        Task<GetCurrentLocationReply> GetCurrentLocation(GetCurrentLocationRequest request, ServerCallContext context);

        Task GetCurrentLocationStream(GetCurrentLocationRequest request, IServerStreamWriter<GetCurrentLocationReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Unlike the other location queries, setting has no streaming form; it is a single request
        /// and reply.
        /// </summary>
        Task<SetCurrentLocationReply> SetCurrentLocation(SetCurrentLocationRequest request, ServerCallContext context);

        Task<GetRecentLocationsReply> GetRecentLocations(GetRecentLocationsRequest request, ServerCallContext context);

        Task GetRecentLocationsStream(GetRecentLocationsRequest request, IServerStreamWriter<GetRecentLocationsReply> responseStream, ServerCallContext context);

        Task<GetFavoriteLocationsReply> GetFavoriteLocations(GetFavoriteLocationsRequest request, ServerCallContext context);

        Task GetFavoriteLocationsStream(GetFavoriteLocationsRequest request, IServerStreamWriter<GetFavoriteLocationsReply> responseStream, ServerCallContext context);

        Task<GetSmartLocationReply> GetSmartLocation(GetSmartLocationRequest request, ServerCallContext context);

        Task GetSmartLocationStream(GetSmartLocationRequest request, IServerStreamWriter<GetSmartLocationReply> responseStream, ServerCallContext context);

        Task<SetFavoriteLocationReply> SetFavoriteLocation(SetFavoriteLocationRequest request, ServerCallContext context);

        Task<ActivationStateReply> GetActivationState(ActivationStateRequest request, ServerCallContext context);

        Task GetActivationStateStream(ActivationStateRequest request, IServerStreamWriter<ActivationStateReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Both activation paths, by code here and by OEM free trial below, return the same
        /// ActivateReply type, so callers can handle either outcome in one place.
        /// </summary>
        Task<ActivateReply> ActivateWithCode(ActivateWithCodeRequest request, ServerCallContext context);

        Task<ActivateReply> ActivateWithOemFreeTrial(ActivateWithOemFreeTrialRequest request, ServerCallContext context);

        Task<SignOutReply> SignOut(SignOutRequest request, ServerCallContext context);

        Task<GetSubscriptionReply> GetSubscription(GetSubscriptionRequest request, ServerCallContext context);

        Task GetSubscriptionStream(GetSubscriptionRequest request, IServerStreamWriter<GetSubscriptionReply> responseStream, ServerCallContext context);

        Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context);

        /// <summary>
        /// Shares ConnectRequest and ConnectReply with Connect, so a retry takes the same input
        /// shape and yields the same result type.
        /// </summary>
        Task<ConnectReply> RetryConnect(ConnectRequest request, ServerCallContext context);

        Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context);

        /// <summary>
        /// Takes the well-known Empty message, so it needs no input from the caller.
        /// </summary>
        Task<GenerateErrorReply> GenerateError(Empty request, ServerCallContext context);

        Task<AppPingReply> Ping(AppPingRequest request, ServerCallContext context);

        /// <summary>
        /// Streaming form of Ping with the same AppPingRequest; it writes a sequence of
        /// AppPingReply messages instead of one.
        /// </summary>
        Task Pings(AppPingRequest request, IServerStreamWriter<AppPingReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Stream only, with no unary getter for services status.
        /// </summary>
        Task GetServicesStatusStream(GetServicesStatusRequest request, IServerStreamWriter<GetServicesStatusReply> responseStream, ServerCallContext context);

        Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context);

        Task GetDiagnosticsStream(DiagnosticsRequest request, IServerStreamWriter<DiagnosticsReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Declared ahead of its unary pair GetLatestVersion, unlike the other pairs; order in an
        /// interface has no effect on behaviour.
        /// </summary>
        Task GetLatestVersionStream(GetLatestVersionRequest request, IServerStreamWriter<GetLatestVersionReply> responseStream, ServerCallContext context);

        Task<GetLatestVersionReply> GetLatestVersion(GetLatestVersionRequest request, ServerCallContext context);

        Task<SendSetupDevicesEmailReply> SendSetupDevicesEmail(SendSetupDevicesEmailRequest request, ServerCallContext context);

        Task<SendWebSignInEmailReply> SendWebSignInEmail(SendWebSignInEmailRequest request, ServerCallContext context);

        Task<RequestMfaCodeReply> RequestMfaCode(RequestMfaCodeRequest request, ServerCallContext context);

        Task<ValidateMfaCodeReply> ValidateMfaCode(ValidateMfaCodeRequest request, ServerCallContext context);

        Task<SignInWithWebTokenReply> SignInWithWebToken(SignInWithWebTokenRequest request, ServerCallContext context);

        Task<GetParametersReply> GetParameters(GetParametersRequest request, ServerCallContext context);

        Task GetParametersStream(GetParametersRequest request, IServerStreamWriter<GetParametersReply> responseStream, ServerCallContext context);

        Task<SetParametersReply> SetParameters(SetParametersRequest request, ServerCallContext context);

        Task<SubmitSupportTicketReply> SubmitSupportTicket(SubmitSupportTicketRequest request, ServerCallContext context);

        Task<GetInAppMessagesReply> GetInAppMessages(GetInAppMessagesRequest request, ServerCallContext context);

        Task GetInAppMessagesStream(GetInAppMessagesRequest request, IServerStreamWriter<GetInAppMessagesReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Stream only, with no unary getter for internet reachability.
        /// </summary>
        Task GetInternetReachabilityUpdateStream(GetInternetReachabilityRequest request,
        IServerStreamWriter<GetInternetReachabilityReply> responseStream,
        ServerCallContext context);

        Task<ClearActivationErrorReply> ClearActivationError(ClearActivationErrorRequest request, ServerCallContext context);

        /// <summary>
        /// Stream only, with an Empty request, so the client subscribes without parameters.
        /// </summary>
        Task GetNativeNotificationsStream(Empty request, IServerStreamWriter<GetNativeNotificationsReply> responseStream, ServerCallContext context);

        Task GetBrazeInAppMessageStream(Empty request, IServerStreamWriter<GetBrazeInAppMessageReply> responseStream, ServerCallContext context);

        /// <summary>
        /// Returns Empty, so the caller gets no data back, only completion or a failed call status.
        /// </summary>
        Task<Empty> TriggerContentCardRetrieval(TriggerContentCardRetrievalRequest request, ServerCallContext context);

        Task<Empty> TrackBrazeCustomEvent(TrackBrazeCustomEventRequest request, ServerCallContext context);

        Task<Empty> TrackBrazeImpression(TrackBrazeImpressionRequest request, ServerCallContext context);

        /// <summary>
        /// Unary only and, by its types, a single string feature value per request; there is no
        /// streaming form to observe changes.
        /// </summary>
        Task<GetStringFeatureValueReply> GetStringFeatureValue(GetStringFeatureValueRequest request, ServerCallContext context);
    }
}
