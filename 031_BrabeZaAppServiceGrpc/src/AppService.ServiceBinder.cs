#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  /// <summary>
  /// Service provided by the App to the VPN Service.
  /// </summary>
  public static partial class AppService
  {
    /// <summary>
    /// Every AddMethod call below is unconditional, so one call to BindService hands the binder the
    /// whole method set. When serviceImpl is null, each handler argument is null and the binder
    /// receives only the descriptors. Code that needs just the list of methods and their message
    /// types can therefore call this without an implementation. When serviceImpl is non-null, each
    /// delegate is bound to that one instance, so the same object serves every call routed through
    /// this binder. It must cope with overlapping calls if the server runs them in parallel.
    /// </summary>
    public static void BindService(grpc::ServiceBinderBase serviceBinder, AppServiceBase serviceImpl)
    {
      // AddMethod is generic over the request and reply types, so the delegate's type arguments
      // must equal the descriptor's. A mismatch fails at compile time rather than at run time. The
      // descriptor name ends in ApiHost while the messages are SwitchApiEndpointRequest and
      // SwitchApiEndpointReply, so renaming one side does not rename the other.
      serviceBinder.AddMethod(__Method_SwitchApiHost, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest, global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply>(serviceImpl.SwitchApiHost));
      // In the unary form the implementation returns a Task of GetCurrentApiEndpointReply, and the
      // server sends exactly that one message before completing the call.
      serviceBinder.AddMethod(__Method_GetCurrentApiEndpoint, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest, global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply>(serviceImpl.GetCurrentApiEndpoint));
      // Takes google.protobuf.Empty, so the handler gets no input beyond the call context and has
      // to produce the full flag set on its own.
      serviceBinder.AddMethod(__Method_GetAllFeatureFlags, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply>(serviceImpl.GetAllFeatureFlags));
      // GetAllFeaturesReply is also the element type of GetFeaturesStream further down, so a
      // change to that message affects both the one-shot query and the stream.
      serviceBinder.AddMethod(__Method_GetAllFeatures, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply>(serviceImpl.GetAllFeatures));
      // Unlike the two feature queries above, this one takes its own request message, so its input
      // can change without touching them.
      serviceBinder.AddMethod(__Method_GetStringFeatureValue, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest, global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply>(serviceImpl.GetStringFeatureValue));
      // The request type comes from BrabeZa.Common.Shared rather than this service's namespace.
      // Editing that message changes this method's contract as well as every other use of it.
      serviceBinder.AddMethod(__Method_OverrideFeatures, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.Common.Shared.RefreshFeaturesRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.OverrideFeatures));
      // GetVpnRoot and GetVpnRootUpdateStream both take VpnRootRequest and reply with
      // VpnRootReply. The unary call yields one reply, while the stream form can deliver several
      // replies over a single call.
      serviceBinder.AddMethod(__Method_GetVpnRoot, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply>(serviceImpl.GetVpnRoot));
      // A ServerStreamingServerMethod handler returns no reply. It receives an IServerStreamWriter
      // of VpnRootReply, each WriteAsync on it sends one message, and the stream ends when the
      // handler's returned Task completes.
      serviceBinder.AddMethod(__Method_GetVpnRootUpdateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply>(serviceImpl.GetVpnRootUpdateStream));
      serviceBinder.AddMethod(__Method_GetConnectionState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply>(serviceImpl.GetConnectionState));
      // This pairs with GetConnectionState the same way: one ConnectionStateRequest in, a stream
      // of ConnectionStateReply out. A client that wants continuous state holds this call open
      // instead of calling GetConnectionState repeatedly.
      serviceBinder.AddMethod(__Method_GetConnectionStateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply>(serviceImpl.GetConnectionStateStream));
      // The location methods from here through SetFavoriteLocation follow one pattern. Each Get
      // query has a unary form and a Stream form with identical message types, while the two Set
      // calls are unary only.
      serviceBinder.AddMethod(__Method_GetCurrentLocation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply>(serviceImpl.GetCurrentLocation));
      serviceBinder.AddMethod(__Method_GetCurrentLocationStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply>(serviceImpl.GetCurrentLocationStream));
      // This setter has its own SetCurrentLocationReply rather than Empty, so its handler has a
      // message in which to return a result.
      serviceBinder.AddMethod(__Method_SetCurrentLocation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.SetCurrentLocationReply>(serviceImpl.SetCurrentLocation));
      serviceBinder.AddMethod(__Method_GetRecentLocations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply>(serviceImpl.GetRecentLocations));
      // As with the other location pairs, the stream variant reuses GetRecentLocationsRequest and
      // GetRecentLocationsReply. Changing either message changes both calls.
      serviceBinder.AddMethod(__Method_GetRecentLocationsStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply>(serviceImpl.GetRecentLocationsStream));
      serviceBinder.AddMethod(__Method_GetFavoriteLocations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply>(serviceImpl.GetFavoriteLocations));
      serviceBinder.AddMethod(__Method_GetFavoriteLocationsStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply>(serviceImpl.GetFavoriteLocationsStream));
      serviceBinder.AddMethod(__Method_GetSmartLocation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply>(serviceImpl.GetSmartLocation));
      serviceBinder.AddMethod(__Method_GetSmartLocationStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply>(serviceImpl.GetSmartLocationStream));
      // SetFavoriteLocation is unary only and has no stream twin, so clients that follow favorites
      // rely on GetFavoriteLocationsStream above to see its effects.
      serviceBinder.AddMethod(__Method_SetFavoriteLocation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest, global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply>(serviceImpl.SetFavoriteLocation));
      // GetDipLocations takes Empty and answers in one reply. It is separate from
      // GetSupportedDipLocations near the end, which takes a request message and has its own reply
      // type.
      serviceBinder.AddMethod(__Method_GetDipLocations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDipLocationsReply>(serviceImpl.GetDipLocations));
      serviceBinder.AddMethod(__Method_GetActivationState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply>(serviceImpl.GetActivationState));
      // This is the streaming twin of GetActivationState, with the same ActivationStateRequest and
      // ActivationStateReply types.
      serviceBinder.AddMethod(__Method_GetActivationStateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply>(serviceImpl.GetActivationStateStream));
      // The three Activate methods take different request messages but all reply with
      // ActivateReply. A client can handle the outcome of any activation path with one reply type,
      // and changing ActivateReply changes all three.
      serviceBinder.AddMethod(__Method_ActivateWithCode, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(serviceImpl.ActivateWithCode));
      serviceBinder.AddMethod(__Method_ActivateWithToken, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(serviceImpl.ActivateWithToken));
      serviceBinder.AddMethod(__Method_ActivateWithOemFreeTrial, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(serviceImpl.ActivateWithOemFreeTrial));
      // SignOut is unary and has dedicated SignOutRequest and SignOutReply messages that no other
      // method here shares.
      serviceBinder.AddMethod(__Method_SignOut, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SignOutRequest, global::BrabeZa.AppService.Grpc.SignOutReply>(serviceImpl.SignOut));
      serviceBinder.AddMethod(__Method_GetSubscription, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply>(serviceImpl.GetSubscription));
      // This is the streaming twin of GetSubscription, sharing GetSubscriptionRequest and
      // GetSubscriptionReply.
      serviceBinder.AddMethod(__Method_GetSubscriptionStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply>(serviceImpl.GetSubscriptionStream));
      // Connect and RetryConnect use identical ConnectRequest and ConnectReply types. Only the
      // handler method differs, so the binding is what tells the two apart.
      serviceBinder.AddMethod(__Method_Connect, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply>(serviceImpl.Connect));
      serviceBinder.AddMethod(__Method_RetryConnect, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply>(serviceImpl.RetryConnect));
      // Disconnect has its own request and reply messages, distinct from the ConnectRequest and
      // ConnectReply shared by the two methods above.
      serviceBinder.AddMethod(__Method_Disconnect, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.DisconnectRequest, global::BrabeZa.AppService.Grpc.DisconnectReply>(serviceImpl.Disconnect));
      serviceBinder.AddMethod(__Method_GenerateError, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GenerateErrorReply>(serviceImpl.GenerateError));
      serviceBinder.AddMethod(__Method_Ping, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply>(serviceImpl.Ping));
      // Ping is unary, while Pings streams AppPingReply messages for a single AppPingRequest,
      // following the unary-and-stream pairs elsewhere.
      serviceBinder.AddMethod(__Method_Pings, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply>(serviceImpl.Pings));
      serviceBinder.AddMethod(__Method_GetDiagnostics, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply>(serviceImpl.GetDiagnostics));
      // This is the streaming twin of GetDiagnostics, with the same DiagnosticsRequest and
      // DiagnosticsReply types.
      serviceBinder.AddMethod(__Method_GetDiagnosticsStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply>(serviceImpl.GetDiagnosticsStream));
      // This method takes Empty and returns Empty. The reply carries no data, so the caller learns
      // only whether the call finished with an OK status or an error status.
      serviceBinder.AddMethod(__Method_SendDiagnostics, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.SendDiagnostics));
      // Here the stream form is registered before its unary twin, the reverse of the other pairs.
      // Calls are routed by the full method name carried in each descriptor, not by the order of
      // these AddMethod calls.
      serviceBinder.AddMethod(__Method_GetLatestVersionStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply>(serviceImpl.GetLatestVersionStream));
      serviceBinder.AddMethod(__Method_GetLatestVersion, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply>(serviceImpl.GetLatestVersion));
      // SendSetupDevicesEmail and SendWebSignInEmail each have their own request and reply
      // messages, so neither shares a contract with the other.
      serviceBinder.AddMethod(__Method_SendSetupDevicesEmail, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest, global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply>(serviceImpl.SendSetupDevicesEmail));
      serviceBinder.AddMethod(__Method_SendWebSignInEmail, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest, global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply>(serviceImpl.SendWebSignInEmail));
      // SignInWithWebToken is a separate unary call with its own messages. Nothing in this binding
      // links it to SendWebSignInEmail above.
      serviceBinder.AddMethod(__Method_SignInWithWebToken, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest, global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply>(serviceImpl.SignInWithWebToken));
      // RequestMfaCode and ValidateMfaCode are separate unary calls with their own message types.
      // Nothing in this binding ties one to the other, so any required order between them is left
      // to the handlers.
      serviceBinder.AddMethod(__Method_RequestMfaCode, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest, global::BrabeZa.AppService.Grpc.RequestMfaCodeReply>(serviceImpl.RequestMfaCode));
      serviceBinder.AddMethod(__Method_ValidateMfaCode, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest, global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply>(serviceImpl.ValidateMfaCode));
      serviceBinder.AddMethod(__Method_GetParameters, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply>(serviceImpl.GetParameters));
      // GetParameters has unary and stream forms that share message types, while SetParameters
      // below is unary only and has its own reply.
      serviceBinder.AddMethod(__Method_GetParametersStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply>(serviceImpl.GetParametersStream));
      serviceBinder.AddMethod(__Method_SetParameters, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SetParametersRequest, global::BrabeZa.AppService.Grpc.SetParametersReply>(serviceImpl.SetParameters));
      serviceBinder.AddMethod(__Method_SubmitSupportTicket, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest, global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply>(serviceImpl.SubmitSupportTicket));
      serviceBinder.AddMethod(__Method_GetInAppMessages, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply>(serviceImpl.GetInAppMessages));
      // This is the streaming twin of GetInAppMessages, sharing GetInAppMessagesRequest and
      // GetInAppMessagesReply.
      serviceBinder.AddMethod(__Method_GetInAppMessagesStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply>(serviceImpl.GetInAppMessagesStream));
      // GetInternetReachabilityUpdateStream has no unary twin, so this service offers reachability
      // only as a stream.
      serviceBinder.AddMethod(__Method_GetInternetReachabilityUpdateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply>(serviceImpl.GetInternetReachabilityUpdateStream));
      // GetApiAccessToken and FetchApiAccessToken are distinct methods with distinct request and
      // reply messages, so each can be changed without the other.
      serviceBinder.AddMethod(__Method_GetApiAccessToken, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply>(serviceImpl.GetApiAccessToken));
      serviceBinder.AddMethod(__Method_FetchApiAccessToken, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply>(serviceImpl.FetchApiAccessToken));
      serviceBinder.AddMethod(__Method_ClearActivationError, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest, global::BrabeZa.AppService.Grpc.ClearActivationErrorReply>(serviceImpl.ClearActivationError));
      serviceBinder.AddMethod(__Method_GetServicesStatus, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply>(serviceImpl.GetServicesStatus));
      // This is the streaming twin of GetServicesStatus, sharing GetServicesStatusRequest and
      // GetServicesStatusReply.
      serviceBinder.AddMethod(__Method_GetServicesStatusStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply>(serviceImpl.GetServicesStatusStream));
      // Like SendDiagnostics, this takes Empty and returns Empty, so the only result the caller
      // sees is the call status.
      serviceBinder.AddMethod(__Method_CrashNative, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.CrashNative));
      // FetchConnStatus takes Empty and replies with ConnStatusReply. That is a different message
      // from the ConnectionStateReply used by GetConnectionState.
      serviceBinder.AddMethod(__Method_FetchConnStatus, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.ConnStatusReply>(serviceImpl.FetchConnStatus));
      // This streams GetAllFeaturesReply for an Empty request, making it the streaming partner of
      // GetAllFeatures even though its name does not add Stream to that method's name.
      serviceBinder.AddMethod(__Method_GetFeaturesStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply>(serviceImpl.GetFeaturesStream));
      // This is an Empty-input stream with no unary twin. Each GetNativeNotificationsReply written
      // to it reaches the caller as a separate message.
      serviceBinder.AddMethod(__Method_GetNativeNotificationsStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply>(serviceImpl.GetNativeNotificationsStream));
      // This is another Empty-input stream with no unary twin, carrying GetBrazeInAppMessageReply
      // messages.
      serviceBinder.AddMethod(__Method_GetBrazeInAppMessageStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply>(serviceImpl.GetBrazeInAppMessageStream));
      // Like OverrideFeatures, these three take their request messages from BrabeZa.Common.Shared
      // and reply with Empty.
      serviceBinder.AddMethod(__Method_TriggerContentCardRetrieval, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.TriggerContentCardRetrieval));
      serviceBinder.AddMethod(__Method_TrackBrazeCustomEvent, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.TrackBrazeCustomEvent));
      serviceBinder.AddMethod(__Method_TrackBrazeImpression, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.TrackBrazeImpression));
      // SearchForUpdates and UpdatesAvailableStream share UpdatesAvailableReply, so the one-shot
      // search and the stream report in the same message. PerformForegroundUpdate between them
      // takes and returns Empty.
      serviceBinder.AddMethod(__Method_SearchForUpdates, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply>(serviceImpl.SearchForUpdates));
      serviceBinder.AddMethod(__Method_PerformForegroundUpdate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.PerformForegroundUpdate));
      serviceBinder.AddMethod(__Method_UpdatesAvailableStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply>(serviceImpl.UpdatesAvailableStream));
      // SetAppWindowToUsedState and ReleaseAppWindowFromUsedState form a set-and-release pair. The
      // release replies with Empty while the set has its own reply type, and nothing here enforces
      // that a release follows a set.
      serviceBinder.AddMethod(__Method_SetAppWindowToUsedState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest, global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply>(serviceImpl.SetAppWindowToUsedState));
      serviceBinder.AddMethod(__Method_ReleaseAppWindowFromUsedState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.ReleaseAppWindowFromUsedState));
      serviceBinder.AddMethod(__Method_GetAllDipInformation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllDipInformationReply>(serviceImpl.GetAllDipInformation));
      // GetSupportedDipLocations, SetUpDipLocation and UnlockDip each take a dedicated request
      // message and return a dedicated reply.
      serviceBinder.AddMethod(__Method_GetSupportedDipLocations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest, global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply>(serviceImpl.GetSupportedDipLocations));
      serviceBinder.AddMethod(__Method_SetUpDipLocation, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest, global::BrabeZa.AppService.Grpc.SetUpDipLocationReply>(serviceImpl.SetUpDipLocation));
      serviceBinder.AddMethod(__Method_UnlockDip, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.AppService.Grpc.UnlockDipRequest, global::BrabeZa.AppService.Grpc.UnlockDipReply>(serviceImpl.UnlockDip));
      // ResetDipMock takes and returns Empty, so, as with the other such methods, its outcome
      // reaches the caller only through the call status.
      serviceBinder.AddMethod(__Method_ResetDipMock, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.ResetDipMock));
      // RefreshDipSubscriptions takes no input but, unlike ResetDipMock, has its own reply
      // message.
      serviceBinder.AddMethod(__Method_RefreshDipSubscriptions, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply>(serviceImpl.RefreshDipSubscriptions));
      // This is the last registration: an Empty-input stream with no unary twin. A new method in
      // the service needs its own AddMethod line in this list, or calls to it are not served
      // through this binder.
      serviceBinder.AddMethod(__Method_GetDedicatedIpStatusStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply>(serviceImpl.GetDedicatedIpStatusStream));
    }

  }
}
#endregion
