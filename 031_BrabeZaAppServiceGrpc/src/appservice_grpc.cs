#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  public static partial class AppService
  {
    /// <summary>
    /// This string is the full service name and must match the one the server registers, character
    /// for character. gRPC builds each call path as "/" + service name + "/" + method name. For
    /// example, Connect goes out as "/BrabeZa.AppService.Grpc.AppService/Connect". If this string
    /// changes on only one side, every call fails with an Unimplemented status rather than reaching
    /// a handler.
    /// </summary>
    static readonly string __ServiceName = "BrabeZa.AppService.Grpc.AppService";

    /// <summary>
    /// Every marshaller in this block follows one pattern. Marshallers.Create takes a serializer
    /// and a deserializer. The serializer is the same __Helper_SerializeMessage for every type. The
    /// deserializer is a lambda that passes the context on with the static Parser of one concrete
    /// type, here SwitchApiEndpointRequest.Parser. That Parser is the only place in the line that
    /// picks what type incoming bytes become. When adding a message type, copy a line and change
    /// both the generic argument and the Parser together.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest> __Marshaller_BrabeZa_AppService_Grpc_SwitchApiEndpointRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest.Parser));
    /// <summary>
    /// One marshaller serves both directions of a message. A client uses this one to read the
    /// SwitchApiHost reply, and a server uses it to write that reply. So the request and the reply
    /// of a call each need their own marshaller, and this one sits beside the request marshaller
    /// above.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply> __Marshaller_BrabeZa_AppService_Grpc_SwitchApiEndpointReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply.Parser));
    /// <summary>
    /// Used only by the GetCurrentApiEndpoint descriptor below. Its partner on the next line
    /// carries that call's reply. No other call reads or writes this request type.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest> __Marshaller_BrabeZa_AppService_Grpc_GetCurrentApiEndpointRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply> __Marshaller_BrabeZa_AppService_Grpc_GetCurrentApiEndpointReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply.Parser));
    /// <summary>
    /// This single Empty marshaller is shared by every call that takes no input or returns no data,
    /// on either side of the call. Among them are GetAllFeatureFlags, SendDiagnostics, CrashNative
    /// and the three calls whose request comes from BrabeZa.Common.Shared. A change to this line
    /// therefore reaches many descriptors at once, not just one call.
    /// </summary>
    static readonly grpc::Marshaller<global::Google.Protobuf.WellKnownTypes.Empty> __Marshaller_google_protobuf_Empty = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Google.Protobuf.WellKnownTypes.Empty.Parser));
    /// <summary>
    /// Reply marshaller for GetAllFeatureFlags, whose request is Empty. That call has no request
    /// type of its own, so this line has no matching request marshaller beside it.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply> __Marshaller_BrabeZa_AppService_Grpc_GetAllFeatureFlagsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply.Parser));
    /// <summary>
    /// Shared by two descriptors. GetAllFeatures returns one of these replies, and
    /// GetFeaturesStream returns a sequence of them. A change to this reply type's layout therefore
    /// affects both calls.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> __Marshaller_BrabeZa_AppService_Grpc_GetAllFeaturesReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply.Parser));
    /// <summary>
    /// Request side of GetStringFeatureValue, the only call in this file that takes this type.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest> __Marshaller_BrabeZa_AppService_Grpc_GetStringFeatureValueRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply> __Marshaller_BrabeZa_AppService_Grpc_GetStringFeatureValueReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply.Parser));
    /// <summary>
    /// This request type comes from BrabeZa.Common.Shared, not from BrabeZa.AppService.Grpc. Both
    /// namespaces have to be available for this class to compile.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.Common.Shared.RefreshFeaturesRequest> __Marshaller_BrabeZa_Common_Shared_RefreshFeaturesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.Common.Shared.RefreshFeaturesRequest.Parser));
    /// <summary>
    /// GetVpnRoot and GetVpnRootUpdateStream both use this request marshaller and the reply
    /// marshaller on the next line. The two calls differ only in call type and wire name, not in
    /// message layout.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.VpnRootRequest> __Marshaller_BrabeZa_AppService_Grpc_VpnRootRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.VpnRootRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.VpnRootReply> __Marshaller_BrabeZa_AppService_Grpc_VpnRootReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.VpnRootReply.Parser));
    /// <summary>
    /// Shared by GetConnectionState and GetConnectionStateStream, which send the same request type.
    /// The same pairing of one request type with a unary call and a streaming call repeats for the
    /// location, activation, subscription and parameter lines that follow.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ConnectionStateRequest> __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ConnectionStateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ConnectionStateReply> __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ConnectionStateReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest> __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply.Parser));
    /// <summary>
    /// SetCurrentLocation has its own request and reply types. The read calls for the current
    /// location use different types, so a change to these two lines does not affect them.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest> __Marshaller_BrabeZa_AppService_Grpc_SetCurrentLocationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetCurrentLocationReply> __Marshaller_BrabeZa_AppService_Grpc_SetCurrentLocationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetCurrentLocationReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest> __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest> __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply.Parser));
    /// <summary>
    /// Shared by GetSmartLocation and its streaming twin, together with the reply marshaller on the
    /// next line.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest> __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSmartLocationRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSmartLocationReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest> __Marshaller_BrabeZa_AppService_Grpc_SetFavoriteLocationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply> __Marshaller_BrabeZa_AppService_Grpc_SetFavoriteLocationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply.Parser));
    /// <summary>
    /// GetDipLocations takes Empty, so only its reply needs a marshaller of its own.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetDipLocationsReply> __Marshaller_BrabeZa_AppService_Grpc_GetDipLocationsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetDipLocationsReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivationStateRequest> __Marshaller_BrabeZa_AppService_Grpc_ActivationStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivationStateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivationStateReply> __Marshaller_BrabeZa_AppService_Grpc_ActivationStateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivationStateReply.Parser));
    /// <summary>
    /// The three Activate calls each send their own request type: this one,
    /// ActivateWithTokenRequest and ActivateWithOemFreeTrialRequest. All three read back the single
    /// ActivateReply marshaller on the next line.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest> __Marshaller_BrabeZa_AppService_Grpc_ActivateWithCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest.Parser));
    /// <summary>
    /// One reply marshaller for ActivateWithCode, ActivateWithToken and ActivateWithOemFreeTrial.
    /// Any field added to ActivateReply appears in the replies of all three calls.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivateReply> __Marshaller_BrabeZa_AppService_Grpc_ActivateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivateReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest> __Marshaller_BrabeZa_AppService_Grpc_ActivateWithTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest> __Marshaller_BrabeZa_AppService_Grpc_ActivateWithOemFreeTrialRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest.Parser));
    /// <summary>
    /// Used only by SignOut, which pairs it with the SignOutReply marshaller on the next line.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SignOutRequest> __Marshaller_BrabeZa_AppService_Grpc_SignOutRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SignOutRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SignOutReply> __Marshaller_BrabeZa_AppService_Grpc_SignOutReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SignOutReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest> __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSubscriptionRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSubscriptionReply.Parser));
    /// <summary>
    /// Both Connect and RetryConnect send ConnectRequest and read ConnectReply. The server can tell
    /// them apart only by wire name, since their bytes have the same layout.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ConnectRequest> __Marshaller_BrabeZa_AppService_Grpc_ConnectRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ConnectRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ConnectReply> __Marshaller_BrabeZa_AppService_Grpc_ConnectReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ConnectReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.DisconnectRequest> __Marshaller_BrabeZa_AppService_Grpc_DisconnectRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.DisconnectRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.DisconnectReply> __Marshaller_BrabeZa_AppService_Grpc_DisconnectReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.DisconnectReply.Parser));
    /// <summary>
    /// GenerateError takes Empty, so its reply type is the only one it adds here.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GenerateErrorReply> __Marshaller_BrabeZa_AppService_Grpc_GenerateErrorReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GenerateErrorReply.Parser));
    /// <summary>
    /// Shared by Ping, which gets one reply, and Pings, which gets a stream of replies for one
    /// request.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.AppPingRequest> __Marshaller_BrabeZa_AppService_Grpc_AppPingRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.AppPingRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.AppPingReply> __Marshaller_BrabeZa_AppService_Grpc_AppPingReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.AppPingReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.DiagnosticsRequest> __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.DiagnosticsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.DiagnosticsReply> __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.DiagnosticsReply.Parser));
    /// <summary>
    /// GetLatestVersion and GetLatestVersionStream both use this request marshaller and the reply
    /// marshaller on the next line.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest> __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetLatestVersionRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetLatestVersionReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest> __Marshaller_BrabeZa_AppService_Grpc_SendSetupDevicesEmailRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply> __Marshaller_BrabeZa_AppService_Grpc_SendSetupDevicesEmailReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest> __Marshaller_BrabeZa_AppService_Grpc_SendWebSignInEmailRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply> __Marshaller_BrabeZa_AppService_Grpc_SendWebSignInEmailReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest> __Marshaller_BrabeZa_AppService_Grpc_SignInWithWebTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply> __Marshaller_BrabeZa_AppService_Grpc_SignInWithWebTokenReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply.Parser));
    /// <summary>
    /// This request and ValidateMfaCodeRequest two lines down are separate types, so each of the
    /// two calls carries its own fields. Neither call reuses the other's reply.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest> __Marshaller_BrabeZa_AppService_Grpc_RequestMfaCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.RequestMfaCodeReply> __Marshaller_BrabeZa_AppService_Grpc_RequestMfaCodeReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.RequestMfaCodeReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest> __Marshaller_BrabeZa_AppService_Grpc_ValidateMfaCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply> __Marshaller_BrabeZa_AppService_Grpc_ValidateMfaCodeReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetParametersRequest> __Marshaller_BrabeZa_AppService_Grpc_GetParametersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetParametersRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetParametersReply> __Marshaller_BrabeZa_AppService_Grpc_GetParametersReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetParametersReply.Parser));
    /// <summary>
    /// SetParameters has its own request and reply types. Neither of them is shared with the
    /// GetParameters pair above.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetParametersRequest> __Marshaller_BrabeZa_AppService_Grpc_SetParametersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetParametersRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetParametersReply> __Marshaller_BrabeZa_AppService_Grpc_SetParametersReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetParametersReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest> __Marshaller_BrabeZa_AppService_Grpc_SubmitSupportTicketRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply> __Marshaller_BrabeZa_AppService_Grpc_SubmitSupportTicketReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest> __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetInAppMessagesReply> __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply.Parser));
    /// <summary>
    /// Used only by GetInternetReachabilityUpdateStream, which has no unary twin.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest> __Marshaller_BrabeZa_AppService_Grpc_GetInternetReachabilityRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply> __Marshaller_BrabeZa_AppService_Grpc_GetInternetReachabilityReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply.Parser));
    /// <summary>
    /// GetApiAccessToken and FetchApiAccessToken each have their own request and reply types,
    /// listed on these four lines. A change to one pair does not reach the other call.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest> __Marshaller_BrabeZa_AppService_Grpc_GetApiAccessTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply> __Marshaller_BrabeZa_AppService_Grpc_GetApiAccessTokenReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest> __Marshaller_BrabeZa_AppService_Grpc_FetchApiAccessTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply> __Marshaller_BrabeZa_AppService_Grpc_FetchApiAccessTokenReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest> __Marshaller_BrabeZa_AppService_Grpc_ClearActivationErrorRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ClearActivationErrorReply> __Marshaller_BrabeZa_AppService_Grpc_ClearActivationErrorReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ClearActivationErrorReply.Parser));
    /// <summary>
    /// Shared by GetServicesStatus and GetServicesStatusStream.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest> __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetServicesStatusRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetServicesStatusReply> __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetServicesStatusReply.Parser));
    /// <summary>
    /// Reply-only marshaller for FetchConnStatus, whose request is Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ConnStatusReply> __Marshaller_BrabeZa_AppService_Grpc_ConnStatusReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ConnStatusReply.Parser));
    /// <summary>
    /// This line and the next are reply-only marshallers for two streaming calls that both take
    /// Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply> __Marshaller_BrabeZa_AppService_Grpc_GetNativeNotificationsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply> __Marshaller_BrabeZa_AppService_Grpc_GetBrazeInAppMessageReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply.Parser));
    /// <summary>
    /// This and the next two request types come from BrabeZa.Common.Shared. All three of their
    /// calls reply with Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest> __Marshaller_BrabeZa_Common_Shared_TriggerContentCardRetrievalRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest> __Marshaller_BrabeZa_Common_Shared_TrackBrazeCustomEventRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest> __Marshaller_BrabeZa_Common_Shared_TrackBrazeImpressionRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest.Parser));
    /// <summary>
    /// Shared by SearchForUpdates, which gets one reply, and UpdatesAvailableStream, which gets a
    /// sequence of them. Both calls take Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> __Marshaller_BrabeZa_AppService_Grpc_UpdatesAvailableReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply.Parser));
    /// <summary>
    /// SetAppWindowToUsedState has a typed reply on the next line. The release call below has only
    /// a request type, because its reply is Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest> __Marshaller_BrabeZa_AppService_Grpc_SetAppWindowToUsedStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply> __Marshaller_BrabeZa_AppService_Grpc_SetAppWindowToUsedStateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest> __Marshaller_BrabeZa_AppService_Grpc_ReleaseAppWindowFromUsedStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest.Parser));
    /// <summary>
    /// GetAllDipInformation takes Empty, so it adds only this reply marshaller.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetAllDipInformationReply> __Marshaller_BrabeZa_AppService_Grpc_GetAllDipInformationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetAllDipInformationReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest> __Marshaller_BrabeZa_AppService_Grpc_GetSupportedDipLocationsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply> __Marshaller_BrabeZa_AppService_Grpc_GetSupportedDipLocationsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest> __Marshaller_BrabeZa_AppService_Grpc_SetUpDipLocationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.SetUpDipLocationReply> __Marshaller_BrabeZa_AppService_Grpc_SetUpDipLocationReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.SetUpDipLocationReply.Parser));
    /// <summary>
    /// Request and reply for UnlockDip. No other descriptor uses either type.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.UnlockDipRequest> __Marshaller_BrabeZa_AppService_Grpc_UnlockDipRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.UnlockDipRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.UnlockDipReply> __Marshaller_BrabeZa_AppService_Grpc_UnlockDipReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.UnlockDipReply.Parser));
    /// <summary>
    /// Reply-only marshaller for RefreshDipSubscriptions, whose request is Empty.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply> __Marshaller_BrabeZa_AppService_Grpc_RefreshDipSubscriptionsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply.Parser));
    /// <summary>
    /// Last marshaller. Its type name ends in StreamReply, and it is read by
    /// GetDedicatedIpStatusStream. Any marshaller added after this line must still come above the
    /// Method fields that read it.
    /// </summary>
    static readonly grpc::Marshaller<global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply> __Marshaller_BrabeZa_AppService_Grpc_GetDedicatedIpStatusStreamReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply.Parser));

    /// <summary>
    /// The wire name "SwitchApiHost" differs from the Endpoint wording of its message types, and
    /// only the string counts on the wire. The call goes out as
    /// "/BrabeZa.AppService.Grpc.AppService/SwitchApiHost". Renaming the field or the types leaves
    /// the wire unchanged, while editing this string on one side only leads to an Unimplemented
    /// status. Unary means one request in and exactly one reply or an error status out.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest, global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply> __Method_SwitchApiHost = new grpc::Method<global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest, global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SwitchApiHost",
        __Marshaller_BrabeZa_AppService_Grpc_SwitchApiEndpointRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SwitchApiEndpointReply);

    /// <summary>
    /// Unary. The path is "/BrabeZa.AppService.Grpc.AppService/GetCurrentApiEndpoint". It shares no
    /// types with SwitchApiHost above, even though both names refer to an API host or endpoint.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest, global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply> __Method_GetCurrentApiEndpoint = new grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest, global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCurrentApiEndpoint",
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentApiEndpointRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentApiEndpointReply);

    /// <summary>
    /// Empty has no fields, so the request sent here serializes to zero bytes, and the call's name
    /// and headers carry all that the server receives. The reply type is not shared with any other
    /// descriptor.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply> __Method_GetAllFeatureFlags = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAllFeatureFlags",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetAllFeatureFlagsReply);

    /// <summary>
    /// Same Empty request and same GetAllFeaturesReply as GetFeaturesStream further down, but
    /// unary, so a caller gets a single reply. A server has to register both wire names, since
    /// neither one stands in for the other.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> __Method_GetAllFeatures = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAllFeatures",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetAllFeaturesReply);

    /// <summary>
    /// Unary call with its own request type. Google.Protobuf parsers skip fields they don't know,
    /// so adding a field to either message stays readable by an older peer. Changing
    /// "GetStringFeatureValue" here does not.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest, global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply> __Method_GetStringFeatureValue = new grpc::Method<global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest, global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetStringFeatureValue",
        __Marshaller_BrabeZa_AppService_Grpc_GetStringFeatureValueRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetStringFeatureValueReply);

    /// <summary>
    /// The request type comes from BrabeZa.Common.Shared rather than this service's namespace, so
    /// its field layout is defined there. The wire name is "OverrideFeatures", not a name built
    /// from the request type. The reply is Empty, so a caller learns success or failure from the
    /// status alone.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.Common.Shared.RefreshFeaturesRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_OverrideFeatures = new grpc::Method<global::BrabeZa.Common.Shared.RefreshFeaturesRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "OverrideFeatures",
        __Marshaller_BrabeZa_Common_Shared_RefreshFeaturesRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Unary twin of the stream below. It sends the same VpnRootRequest and gets one VpnRootReply.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply> __Method_GetVpnRoot = new grpc::Method<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetVpnRoot",
        __Marshaller_BrabeZa_AppService_Grpc_VpnRootRequest,
        __Marshaller_BrabeZa_AppService_Grpc_VpnRootReply);

    /// <summary>
    /// ServerStreaming: the client sends one VpnRootRequest and then reads zero or more
    /// VpnRootReply messages until the server ends the call with a status. It uses the same two
    /// marshallers as GetVpnRoot. Only MethodType and the wire name separate the two calls.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply> __Method_GetVpnRootUpdateStream = new grpc::Method<global::BrabeZa.AppService.Grpc.VpnRootRequest, global::BrabeZa.AppService.Grpc.VpnRootReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetVpnRootUpdateStream",
        __Marshaller_BrabeZa_AppService_Grpc_VpnRootRequest,
        __Marshaller_BrabeZa_AppService_Grpc_VpnRootReply);

    /// <summary>
    /// Unary read of the connection state. Compare the streaming twin on the next descriptor, which
    /// shares both message types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply> __Method_GetConnectionState = new grpc::Method<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetConnectionState",
        __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateReply);

    /// <summary>
    /// ServerStreaming over the same request and reply types as GetConnectionState. A caller who
    /// needs later changes keeps this call open and reads each reply as it arrives.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply> __Method_GetConnectionStateStream = new grpc::Method<global::BrabeZa.AppService.Grpc.ConnectionStateRequest, global::BrabeZa.AppService.Grpc.ConnectionStateReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetConnectionStateStream",
        __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ConnectionStateReply);

    /// <summary>
    /// Unary. The reply type is shared with GetCurrentLocationStream below but not with
    /// SetCurrentLocation.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> __Method_GetCurrentLocation = new grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCurrentLocation",
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationReply);

    /// <summary>
    /// ServerStreaming twin of GetCurrentLocation. It sends one request and receives replies until
    /// the server finishes or the call is cancelled.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> __Method_GetCurrentLocationStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.GetCurrentLocationReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetCurrentLocationStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetCurrentLocationReply);

    /// <summary>
    /// Unary write with its own SetCurrentLocationReply. A caller who wants to see the new value
    /// keeps reading the GetCurrentLocation pair, whose types differ from these.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.SetCurrentLocationReply> __Method_SetCurrentLocation = new grpc::Method<global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest, global::BrabeZa.AppService.Grpc.SetCurrentLocationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetCurrentLocation",
        __Marshaller_BrabeZa_AppService_Grpc_SetCurrentLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SetCurrentLocationReply);

    /// <summary>
    /// Unary. The same request and reply types serve GetRecentLocationsStream.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> __Method_GetRecentLocations = new grpc::Method<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetRecentLocations",
        __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsReply);

    /// <summary>
    /// ServerStreaming over GetRecentLocationsRequest and GetRecentLocationsReply.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> __Method_GetRecentLocationsStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest, global::BrabeZa.AppService.Grpc.GetRecentLocationsReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetRecentLocationsStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetRecentLocationsReply);

    /// <summary>
    /// Unary read of favorites, sharing types with the stream below.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> __Method_GetFavoriteLocations = new grpc::Method<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetFavoriteLocations",
        __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsReply);

    /// <summary>
    /// ServerStreaming twin of GetFavoriteLocations.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> __Method_GetFavoriteLocationsStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest, global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetFavoriteLocationsStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetFavoriteLocationsReply);

    /// <summary>
    /// Unary. GetSmartLocationStream below sends the same request and returns the same reply type,
    /// as a stream.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply> __Method_GetSmartLocation = new grpc::Method<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSmartLocation",
        __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationReply);

    /// <summary>
    /// ServerStreaming. It is the last of the location streams, and each has the same unary twin
    /// pattern.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply> __Method_GetSmartLocationStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetSmartLocationRequest, global::BrabeZa.AppService.Grpc.GetSmartLocationReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetSmartLocationStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetSmartLocationReply);

    /// <summary>
    /// Unary write with its own request and reply types, separate from the favorites read pair
    /// above.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest, global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply> __Method_SetFavoriteLocation = new grpc::Method<global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest, global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetFavoriteLocation",
        __Marshaller_BrabeZa_AppService_Grpc_SetFavoriteLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SetFavoriteLocationReply);

    /// <summary>
    /// Unary with an Empty request, so no input reaches the server beyond the call itself.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDipLocationsReply> __Method_GetDipLocations = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDipLocationsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDipLocations",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetDipLocationsReply);

    /// <summary>
    /// Unary. GetActivationStateStream shares both of its marshallers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply> __Method_GetActivationState = new grpc::Method<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetActivationState",
        __Marshaller_BrabeZa_AppService_Grpc_ActivationStateRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ActivationStateReply);

    /// <summary>
    /// ServerStreaming twin of GetActivationState.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply> __Method_GetActivationStateStream = new grpc::Method<global::BrabeZa.AppService.Grpc.ActivationStateRequest, global::BrabeZa.AppService.Grpc.ActivationStateReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetActivationStateStream",
        __Marshaller_BrabeZa_AppService_Grpc_ActivationStateRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ActivationStateReply);

    /// <summary>
    /// First of three Activate calls. Each sends its own request type, and all three read
    /// ActivateReply. The wire name picks the server handler, so the reply type alone does not tell
    /// which call produced it.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest, global::BrabeZa.AppService.Grpc.ActivateReply> __Method_ActivateWithCode = new grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ActivateWithCode",
        __Marshaller_BrabeZa_AppService_Grpc_ActivateWithCodeRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ActivateReply);

    /// <summary>
    /// Same reply marshaller as ActivateWithCode. Only the request type and the name
    /// "ActivateWithToken" differ.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest, global::BrabeZa.AppService.Grpc.ActivateReply> __Method_ActivateWithToken = new grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ActivateWithToken",
        __Marshaller_BrabeZa_AppService_Grpc_ActivateWithTokenRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ActivateReply);

    /// <summary>
    /// Third user of ActivateReply. Its request type is ActivateWithOemFreeTrialRequest.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest, global::BrabeZa.AppService.Grpc.ActivateReply> __Method_ActivateWithOemFreeTrial = new grpc::Method<global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest, global::BrabeZa.AppService.Grpc.ActivateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ActivateWithOemFreeTrial",
        __Marshaller_BrabeZa_AppService_Grpc_ActivateWithOemFreeTrialRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ActivateReply);

    /// <summary>
    /// Unary with its own request and reply types. No other descriptor uses either type.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SignOutRequest, global::BrabeZa.AppService.Grpc.SignOutReply> __Method_SignOut = new grpc::Method<global::BrabeZa.AppService.Grpc.SignOutRequest, global::BrabeZa.AppService.Grpc.SignOutReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SignOut",
        __Marshaller_BrabeZa_AppService_Grpc_SignOutRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SignOutReply);

    /// <summary>
    /// Unary. GetSubscriptionStream below uses the same two marshallers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply> __Method_GetSubscription = new grpc::Method<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSubscription",
        __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionReply);

    /// <summary>
    /// ServerStreaming twin of GetSubscription.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply> __Method_GetSubscriptionStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetSubscriptionRequest, global::BrabeZa.AppService.Grpc.GetSubscriptionReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetSubscriptionStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetSubscriptionReply);

    /// <summary>
    /// Unary over ConnectRequest and ConnectReply. RetryConnect below uses the same marshallers, so
    /// a server must register both wire names with handlers that expect this same layout.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply> __Method_Connect = new grpc::Method<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Connect",
        __Marshaller_BrabeZa_AppService_Grpc_ConnectRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ConnectReply);

    /// <summary>
    /// Same types as Connect under the name "RetryConnect". The path is
    /// "/BrabeZa.AppService.Grpc.AppService/RetryConnect", and that name is the only thing that
    /// sets it apart from Connect on the wire.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply> __Method_RetryConnect = new grpc::Method<global::BrabeZa.AppService.Grpc.ConnectRequest, global::BrabeZa.AppService.Grpc.ConnectReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RetryConnect",
        __Marshaller_BrabeZa_AppService_Grpc_ConnectRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ConnectReply);

    /// <summary>
    /// Unary with its own request and reply types. It shares nothing with Connect or RetryConnect.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.DisconnectRequest, global::BrabeZa.AppService.Grpc.DisconnectReply> __Method_Disconnect = new grpc::Method<global::BrabeZa.AppService.Grpc.DisconnectRequest, global::BrabeZa.AppService.Grpc.DisconnectReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Disconnect",
        __Marshaller_BrabeZa_AppService_Grpc_DisconnectRequest,
        __Marshaller_BrabeZa_AppService_Grpc_DisconnectReply);

    /// <summary>
    /// Unary, taking Empty and returning a GenerateErrorReply. Even with a typed reply, a failing
    /// call still reaches the client as a non-OK status rather than as that reply.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GenerateErrorReply> __Method_GenerateError = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GenerateErrorReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenerateError",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GenerateErrorReply);

    /// <summary>
    /// Unary Ping: one AppPingRequest in, one AppPingReply out.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply> __Method_Ping = new grpc::Method<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Ping",
        __Marshaller_BrabeZa_AppService_Grpc_AppPingRequest,
        __Marshaller_BrabeZa_AppService_Grpc_AppPingReply);

    /// <summary>
    /// ServerStreaming, even though "Pings" has no Stream suffix. MethodType, not the name, decides
    /// how a call flows. Clients read a sequence of AppPingReply messages from the single request
    /// that shares Ping's marshallers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply> __Method_Pings = new grpc::Method<global::BrabeZa.AppService.Grpc.AppPingRequest, global::BrabeZa.AppService.Grpc.AppPingReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "Pings",
        __Marshaller_BrabeZa_AppService_Grpc_AppPingRequest,
        __Marshaller_BrabeZa_AppService_Grpc_AppPingReply);

    /// <summary>
    /// Unary. GetDiagnosticsStream below shares both of its marshallers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply> __Method_GetDiagnostics = new grpc::Method<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDiagnostics",
        __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsReply);

    /// <summary>
    /// ServerStreaming twin of GetDiagnostics.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply> __Method_GetDiagnosticsStream = new grpc::Method<global::BrabeZa.AppService.Grpc.DiagnosticsRequest, global::BrabeZa.AppService.Grpc.DiagnosticsReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetDiagnosticsStream",
        __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_DiagnosticsReply);

    /// <summary>
    /// Empty in and Empty out. The caller learns only the status, OK or an error, and no reply
    /// data.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty> __Method_SendDiagnostics = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SendDiagnostics",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// ServerStreaming, declared above its unary twin, unlike the other pairs here. Method fields
    /// read only the service name and marshallers, never each other, so their order among
    /// themselves does not matter.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply> __Method_GetLatestVersionStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetLatestVersionStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionReply);

    /// <summary>
    /// Unary twin of GetLatestVersionStream. Both use the same request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply> __Method_GetLatestVersion = new grpc::Method<global::BrabeZa.AppService.Grpc.GetLatestVersionRequest, global::BrabeZa.AppService.Grpc.GetLatestVersionReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLatestVersion",
        __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetLatestVersionReply);

    /// <summary>
    /// Unary with its own request and reply types. No other descriptor uses this pair.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest, global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply> __Method_SendSetupDevicesEmail = new grpc::Method<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest, global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SendSetupDevicesEmail",
        __Marshaller_BrabeZa_AppService_Grpc_SendSetupDevicesEmailRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SendSetupDevicesEmailReply);

    /// <summary>
    /// Unary. Its request and reply types differ from SignInWithWebToken's, even though the names
    /// of the two calls are related.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest, global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply> __Method_SendWebSignInEmail = new grpc::Method<global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest, global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SendWebSignInEmail",
        __Marshaller_BrabeZa_AppService_Grpc_SendWebSignInEmailRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SendWebSignInEmailReply);

    /// <summary>
    /// Unary. Its reply type is SignInWithWebTokenReply, not ActivateReply, so it does not share a
    /// reply layout with the Activate calls.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest, global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply> __Method_SignInWithWebToken = new grpc::Method<global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest, global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SignInWithWebToken",
        __Marshaller_BrabeZa_AppService_Grpc_SignInWithWebTokenRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SignInWithWebTokenReply);

    /// <summary>
    /// Unary. It is followed by ValidateMfaCode, which has separate types. Nothing here ties the
    /// two calls together; any order between them is kept by the caller.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest, global::BrabeZa.AppService.Grpc.RequestMfaCodeReply> __Method_RequestMfaCode = new grpc::Method<global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest, global::BrabeZa.AppService.Grpc.RequestMfaCodeReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RequestMfaCode",
        __Marshaller_BrabeZa_AppService_Grpc_RequestMfaCodeRequest,
        __Marshaller_BrabeZa_AppService_Grpc_RequestMfaCodeReply);

    /// <summary>
    /// Unary with its own request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest, global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply> __Method_ValidateMfaCode = new grpc::Method<global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest, global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ValidateMfaCode",
        __Marshaller_BrabeZa_AppService_Grpc_ValidateMfaCodeRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ValidateMfaCodeReply);

    /// <summary>
    /// Unary. GetParametersStream below sends the same request and reads the same reply type.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply> __Method_GetParameters = new grpc::Method<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetParameters",
        __Marshaller_BrabeZa_AppService_Grpc_GetParametersRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetParametersReply);

    /// <summary>
    /// ServerStreaming twin of GetParameters.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply> __Method_GetParametersStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetParametersRequest, global::BrabeZa.AppService.Grpc.GetParametersReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetParametersStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetParametersRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetParametersReply);

    /// <summary>
    /// Unary write with its own SetParametersReply. It shares no types with the GetParameters pair.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SetParametersRequest, global::BrabeZa.AppService.Grpc.SetParametersReply> __Method_SetParameters = new grpc::Method<global::BrabeZa.AppService.Grpc.SetParametersRequest, global::BrabeZa.AppService.Grpc.SetParametersReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetParameters",
        __Marshaller_BrabeZa_AppService_Grpc_SetParametersRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SetParametersReply);

    /// <summary>
    /// Unary with its own request and reply types. No other descriptor uses them.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest, global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply> __Method_SubmitSupportTicket = new grpc::Method<global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest, global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SubmitSupportTicket",
        __Marshaller_BrabeZa_AppService_Grpc_SubmitSupportTicketRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SubmitSupportTicketReply);

    /// <summary>
    /// Unary. It shares both marshallers with GetInAppMessagesStream.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply> __Method_GetInAppMessages = new grpc::Method<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetInAppMessages",
        __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesReply);

    /// <summary>
    /// ServerStreaming twin of GetInAppMessages.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply> __Method_GetInAppMessagesStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest, global::BrabeZa.AppService.Grpc.GetInAppMessagesReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetInAppMessagesStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetInAppMessagesReply);

    /// <summary>
    /// ServerStreaming only. No unary call in this file uses these message types. Like
    /// GetVpnRootUpdateStream, its name ends in "UpdateStream".
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply> __Method_GetInternetReachabilityUpdateStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetInternetReachabilityUpdateStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetInternetReachabilityRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetInternetReachabilityReply);

    /// <summary>
    /// Unary. FetchApiAccessToken below is a separate call with different types, so the server
    /// handles the two under different names.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply> __Method_GetApiAccessToken = new grpc::Method<global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetApiAccessToken",
        __Marshaller_BrabeZa_AppService_Grpc_GetApiAccessTokenRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetApiAccessTokenReply);

    /// <summary>
    /// Unary with its own request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply> __Method_FetchApiAccessToken = new grpc::Method<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest, global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "FetchApiAccessToken",
        __Marshaller_BrabeZa_AppService_Grpc_FetchApiAccessTokenRequest,
        __Marshaller_BrabeZa_AppService_Grpc_FetchApiAccessTokenReply);

    /// <summary>
    /// Unary with its own request and reply types. It shares no types with GetActivationState or
    /// the Activate calls.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest, global::BrabeZa.AppService.Grpc.ClearActivationErrorReply> __Method_ClearActivationError = new grpc::Method<global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest, global::BrabeZa.AppService.Grpc.ClearActivationErrorReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ClearActivationError",
        __Marshaller_BrabeZa_AppService_Grpc_ClearActivationErrorRequest,
        __Marshaller_BrabeZa_AppService_Grpc_ClearActivationErrorReply);

    /// <summary>
    /// Unary. GetServicesStatusStream below uses the same marshallers.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply> __Method_GetServicesStatus = new grpc::Method<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetServicesStatus",
        __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusReply);

    /// <summary>
    /// ServerStreaming twin of GetServicesStatus.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply> __Method_GetServicesStatusStream = new grpc::Method<global::BrabeZa.AppService.Grpc.GetServicesStatusRequest, global::BrabeZa.AppService.Grpc.GetServicesStatusReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetServicesStatusStream",
        __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetServicesStatusReply);

    /// <summary>
    /// Empty in and Empty out, like SendDiagnostics. Its result is the status alone.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty> __Method_CrashNative = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CrashNative",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Unary with an Empty request and a ConnStatusReply. It shares no types with the
    /// ConnectionState pair above.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.ConnStatusReply> __Method_FetchConnStatus = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.ConnStatusReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "FetchConnStatus",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_ConnStatusReply);

    /// <summary>
    /// ServerStreaming with the same Empty request and GetAllFeaturesReply as unary GetAllFeatures.
    /// Its name is not built from that call's name, so the two strings must be kept in step with
    /// the server one by one.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> __Method_GetFeaturesStream = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllFeaturesReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetFeaturesStream",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetAllFeaturesReply);

    /// <summary>
    /// ServerStreaming only, with an Empty request. A caller gets notifications by reading replies
    /// until the call ends.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply> __Method_GetNativeNotificationsStream = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetNativeNotificationsStream",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetNativeNotificationsReply);

    /// <summary>
    /// ServerStreaming only, with an Empty request and its own reply type.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply> __Method_GetBrazeInAppMessageStream = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetBrazeInAppMessageStream",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetBrazeInAppMessageReply);

    /// <summary>
    /// Request from BrabeZa.Common.Shared and reply Empty, so the caller gets no data back.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_TriggerContentCardRetrieval = new grpc::Method<global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TriggerContentCardRetrieval",
        __Marshaller_BrabeZa_Common_Shared_TriggerContentCardRetrievalRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Request from BrabeZa.Common.Shared and reply Empty. The status is the only result.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_TrackBrazeCustomEvent = new grpc::Method<global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TrackBrazeCustomEvent",
        __Marshaller_BrabeZa_Common_Shared_TrackBrazeCustomEventRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Request from BrabeZa.Common.Shared and reply Empty. The status is the only result.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_TrackBrazeImpression = new grpc::Method<global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TrackBrazeImpression",
        __Marshaller_BrabeZa_Common_Shared_TrackBrazeImpressionRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Unary with an Empty request. It returns the same UpdatesAvailableReply that
    /// UpdatesAvailableStream sends.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> __Method_SearchForUpdates = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SearchForUpdates",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_UpdatesAvailableReply);

    /// <summary>
    /// Empty in and Empty out. Success or failure shows only in the status.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty> __Method_PerformForegroundUpdate = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PerformForegroundUpdate",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// ServerStreaming twin of SearchForUpdates over the same Empty request and
    /// UpdatesAvailableReply.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> __Method_UpdatesAvailableStream = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.UpdatesAvailableReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "UpdatesAvailableStream",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_UpdatesAvailableReply);

    /// <summary>
    /// Unary with a typed reply. The release call below answers with Empty, so the two calls are
    /// not mirror images on the wire.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest, global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply> __Method_SetAppWindowToUsedState = new grpc::Method<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest, global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetAppWindowToUsedState",
        __Marshaller_BrabeZa_AppService_Grpc_SetAppWindowToUsedStateRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SetAppWindowToUsedStateReply);

    /// <summary>
    /// Takes its own request type but replies with Empty, so the caller gets no data back, only a
    /// status.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_ReleaseAppWindowFromUsedState = new grpc::Method<global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ReleaseAppWindowFromUsedState",
        __Marshaller_BrabeZa_AppService_Grpc_ReleaseAppWindowFromUsedStateRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Unary with an Empty request.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllDipInformationReply> __Method_GetAllDipInformation = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetAllDipInformationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAllDipInformation",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetAllDipInformationReply);

    /// <summary>
    /// Unary with its own request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest, global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply> __Method_GetSupportedDipLocations = new grpc::Method<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest, global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSupportedDipLocations",
        __Marshaller_BrabeZa_AppService_Grpc_GetSupportedDipLocationsRequest,
        __Marshaller_BrabeZa_AppService_Grpc_GetSupportedDipLocationsReply);

    /// <summary>
    /// Unary with its own request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest, global::BrabeZa.AppService.Grpc.SetUpDipLocationReply> __Method_SetUpDipLocation = new grpc::Method<global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest, global::BrabeZa.AppService.Grpc.SetUpDipLocationReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetUpDipLocation",
        __Marshaller_BrabeZa_AppService_Grpc_SetUpDipLocationRequest,
        __Marshaller_BrabeZa_AppService_Grpc_SetUpDipLocationReply);

    /// <summary>
    /// Unary with its own request and reply types.
    /// </summary>
    static readonly grpc::Method<global::BrabeZa.AppService.Grpc.UnlockDipRequest, global::BrabeZa.AppService.Grpc.UnlockDipReply> __Method_UnlockDip = new grpc::Method<global::BrabeZa.AppService.Grpc.UnlockDipRequest, global::BrabeZa.AppService.Grpc.UnlockDipReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UnlockDip",
        __Marshaller_BrabeZa_AppService_Grpc_UnlockDipRequest,
        __Marshaller_BrabeZa_AppService_Grpc_UnlockDipReply);

    /// <summary>
    /// Empty in and Empty out, so only the status comes back.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty> __Method_ResetDipMock = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ResetDipMock",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// Unary with an Empty request and its own reply type.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply> __Method_RefreshDipSubscriptions = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RefreshDipSubscriptions",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_RefreshDipSubscriptionsReply);

    /// <summary>
    /// Last descriptor: ServerStreaming with an Empty request. It sits below every marshaller, as
    /// each Method field must, because static initializers run in textual order.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply> __Method_GetDedicatedIpStatusStream = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetDedicatedIpStatusStream",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_AppService_Grpc_GetDedicatedIpStatusStreamReply);

  }
}
#endregion
