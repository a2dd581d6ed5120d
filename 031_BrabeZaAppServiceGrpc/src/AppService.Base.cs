#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.AppService.Grpc {
  public static partial class AppService
  {
    /// <summary>Base class for server-side implementations of AppService: every call answers Unimplemented until overridden.</summary>
    [grpc::BindServiceMethod(typeof(AppService), "BindService")]
    public abstract partial class AppServiceBase
    {
      /// <summary>
      /// Unary call with SwitchApiEndpointRequest as its request type and SwitchApiEndpointReply as
      /// its reply type.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SwitchApiEndpointReply> SwitchApiHost(global::BrabeZa.AppService.Grpc.SwitchApiEndpointRequest request, grpc::ServerCallContext context)
      {
        // The gRPC runtime turns this RpcException into an Unimplemented status with an empty
        // detail for the client. An override that calls base gets the same exception.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: GetCurrentApiEndpointRequest in, GetCurrentApiEndpointReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointReply> GetCurrentApiEndpoint(global::BrabeZa.AppService.Grpc.GetCurrentApiEndpointRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes protobuf Empty, so the caller sends no fields, and answers GetAllFeatureFlagsReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetAllFeatureFlagsReply> GetAllFeatureFlags(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers GetAllFeaturesReply, the same type that GetFeaturesStream writes,
      /// so one reply builder can serve both.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> GetAllFeatures(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: GetStringFeatureValueRequest in, GetStringFeatureValueReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetStringFeatureValueReply> GetStringFeatureValue(global::BrabeZa.AppService.Grpc.GetStringFeatureValueRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// The request type comes from the Common.Shared namespace and the reply is Empty, so a
      /// caller learns the outcome only from the call's status.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> OverrideFeatures(global::BrabeZa.Common.Shared.RefreshFeaturesRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary counterpart of GetVpnRootUpdateStream; both take VpnRootRequest and produce
      /// VpnRootReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.VpnRootReply> GetVpnRoot(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Server stream: each VpnRootReply written to responseStream reaches the client, and only
      /// one write may be pending at a time.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetVpnRootUpdateStream(global::BrabeZa.AppService.Grpc.VpnRootRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.VpnRootReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Answers a single ConnectionStateReply for a ConnectionStateRequest; the streaming form
      /// below uses the same pair of types.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ConnectionStateReply> GetConnectionState(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams ConnectionStateReply messages. Returning ends the client's stream, and the
      /// context's CancellationToken signals when the client goes away.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetConnectionStateStream(global::BrabeZa.AppService.Grpc.ConnectionStateRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.ConnectionStateReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: GetCurrentLocationRequest to GetCurrentLocationReply, which is also the reply type
      /// GetCurrentLocationStream writes.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> GetCurrentLocation(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streaming form of GetCurrentLocation with the same request and reply types.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetCurrentLocationStream(global::BrabeZa.AppService.Grpc.GetCurrentLocationRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetCurrentLocationReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SetCurrentLocationRequest in, SetCurrentLocationReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SetCurrentLocationReply> SetCurrentLocation(global::BrabeZa.AppService.Grpc.SetCurrentLocationRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; shares GetRecentLocationsRequest and GetRecentLocationsReply with the stream below.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> GetRecentLocations(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Writes GetRecentLocationsReply messages for one GetRecentLocationsRequest until the
      /// handler's Task completes.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetRecentLocationsStream(global::BrabeZa.AppService.Grpc.GetRecentLocationsRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetRecentLocationsReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; uses the same request and reply types as GetFavoriteLocationsStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> GetFavoriteLocations(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Server stream of GetFavoriteLocationsReply. Throwing, as this body does, fails the call
      /// before any message is sent.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetFavoriteLocationsStream(global::BrabeZa.AppService.Grpc.GetFavoriteLocationsRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetFavoriteLocationsReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: GetSmartLocationRequest in, GetSmartLocationReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> GetSmartLocation(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streaming form of GetSmartLocation over the same two types.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetSmartLocationStream(global::BrabeZa.AppService.Grpc.GetSmartLocationRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetSmartLocationReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SetFavoriteLocationRequest in, SetFavoriteLocationReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SetFavoriteLocationReply> SetFavoriteLocation(global::BrabeZa.AppService.Grpc.SetFavoriteLocationRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers GetDipLocationsReply, a reply type separate from those of
      /// GetSupportedDipLocations and GetAllDipInformation.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetDipLocationsReply> GetDipLocations(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; ActivationStateRequest and ActivationStateReply are shared with
      /// GetActivationStateStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ActivationStateReply> GetActivationState(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams ActivationStateReply messages for one ActivationStateRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetActivationStateStream(global::BrabeZa.AppService.Grpc.ActivationStateRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.ActivationStateReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// First of three calls that answer ActivateReply; each takes its own request type, here
      /// ActivateWithCodeRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithCode(global::BrabeZa.AppService.Grpc.ActivateWithCodeRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Shares ActivateReply with ActivateWithCode and ActivateWithOemFreeTrial; its input is
      /// ActivateWithTokenRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithToken(global::BrabeZa.AppService.Grpc.ActivateWithTokenRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Third ActivateReply call, taking ActivateWithOemFreeTrialRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ActivateReply> ActivateWithOemFreeTrial(global::BrabeZa.AppService.Grpc.ActivateWithOemFreeTrialRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SignOutRequest in, SignOutReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SignOutReply> SignOut(global::BrabeZa.AppService.Grpc.SignOutRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; its request and reply types also drive GetSubscriptionStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> GetSubscription(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Server stream writing GetSubscriptionReply messages for one GetSubscriptionRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetSubscriptionStream(global::BrabeZa.AppService.Grpc.GetSubscriptionRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetSubscriptionReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: ConnectRequest to ConnectReply, the same pair of types that RetryConnect uses.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ConnectReply> Connect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Has the same signature as Connect, so an override can hand both calls to one request
      /// handler.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ConnectReply> RetryConnect(global::BrabeZa.AppService.Grpc.ConnectRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: DisconnectRequest in, DisconnectReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.DisconnectReply> Disconnect(global::BrabeZa.AppService.Grpc.DisconnectRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers GenerateErrorReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GenerateErrorReply> GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; AppPingRequest and AppPingReply are also the types of the streaming Pings call.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.AppPingReply> Ping(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Server stream of AppPingReply messages for a single AppPingRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task Pings(global::BrabeZa.AppService.Grpc.AppPingRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.AppPingReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; DiagnosticsRequest and DiagnosticsReply are shared with GetDiagnosticsStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.DiagnosticsReply> GetDiagnostics(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams DiagnosticsReply messages until the handler's Task completes.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetDiagnosticsStream(global::BrabeZa.AppService.Grpc.DiagnosticsRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.DiagnosticsReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Empty in and Empty out, so the outcome shows only in the call's status.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> SendDiagnostics(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streaming pair of GetLatestVersion, declared ahead of it; both use GetLatestVersionRequest
      /// and GetLatestVersionReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetLatestVersionStream(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: one GetLatestVersionReply for a GetLatestVersionRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetLatestVersionReply> GetLatestVersion(global::BrabeZa.AppService.Grpc.GetLatestVersionRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SendSetupDevicesEmailRequest in, SendSetupDevicesEmailReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailReply> SendSetupDevicesEmail(global::BrabeZa.AppService.Grpc.SendSetupDevicesEmailRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SendWebSignInEmailRequest in, SendWebSignInEmailReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SendWebSignInEmailReply> SendWebSignInEmail(global::BrabeZa.AppService.Grpc.SendWebSignInEmailRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SignInWithWebTokenRequest in, SignInWithWebTokenReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SignInWithWebTokenReply> SignInWithWebToken(global::BrabeZa.AppService.Grpc.SignInWithWebTokenRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; RequestMfaCodeReply is its own type, separate from ValidateMfaCodeReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.RequestMfaCodeReply> RequestMfaCode(global::BrabeZa.AppService.Grpc.RequestMfaCodeRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: ValidateMfaCodeRequest in, ValidateMfaCodeReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ValidateMfaCodeReply> ValidateMfaCode(global::BrabeZa.AppService.Grpc.ValidateMfaCodeRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; shares GetParametersRequest and GetParametersReply with GetParametersStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetParametersReply> GetParameters(global::BrabeZa.AppService.Grpc.GetParametersRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams GetParametersReply messages for one GetParametersRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetParametersStream(global::BrabeZa.AppService.Grpc.GetParametersRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetParametersReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SetParametersRequest to SetParametersReply, a type distinct from
      /// GetParametersReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SetParametersReply> SetParameters(global::BrabeZa.AppService.Grpc.SetParametersRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SubmitSupportTicketRequest in, SubmitSupportTicketReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SubmitSupportTicketReply> SubmitSupportTicket(global::BrabeZa.AppService.Grpc.SubmitSupportTicketRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; its request and reply types are shared with GetInAppMessagesStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetInAppMessagesReply> GetInAppMessages(global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams GetInAppMessagesReply messages for one GetInAppMessagesRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetInAppMessagesStream(global::BrabeZa.AppService.Grpc.GetInAppMessagesRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetInAppMessagesReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streaming only: none of the unary calls here answers GetInternetReachabilityReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetInternetReachabilityUpdateStream(global::BrabeZa.AppService.Grpc.GetInternetReachabilityRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetInternetReachabilityReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: GetApiAccessTokenRequest in, GetApiAccessTokenReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetApiAccessTokenReply> GetApiAccessToken(global::BrabeZa.AppService.Grpc.GetApiAccessTokenRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Separate from GetApiAccessToken, with its own FetchApiAccessTokenRequest and
      /// FetchApiAccessTokenReply types.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.FetchApiAccessTokenReply> FetchApiAccessToken(global::BrabeZa.AppService.Grpc.FetchApiAccessTokenRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: ClearActivationErrorRequest in, ClearActivationErrorReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ClearActivationErrorReply> ClearActivationError(global::BrabeZa.AppService.Grpc.ClearActivationErrorRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary; shares its request and reply types with GetServicesStatusStream.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetServicesStatusReply> GetServicesStatus(global::BrabeZa.AppService.Grpc.GetServicesStatusRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams GetServicesStatusReply messages for one GetServicesStatusRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetServicesStatusStream(global::BrabeZa.AppService.Grpc.GetServicesStatusRequest request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetServicesStatusReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Empty request and Empty reply, so only the status reaches the caller.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> CrashNative(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers ConnStatusReply, not the ConnectionStateReply that
      /// GetConnectionState returns.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.ConnStatusReply> FetchConnStatus(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams GetAllFeaturesReply, the reply type of the unary GetAllFeatures, for an Empty
      /// request.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetFeaturesStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetAllFeaturesReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Stream of GetNativeNotificationsReply for an Empty request; none of the unary calls here
      /// returns that type.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetNativeNotificationsStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetNativeNotificationsReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams its own in-app message reply type for an Empty request, separate from
      /// GetInAppMessagesStream and GetInAppMessagesReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetBrazeInAppMessageStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetBrazeInAppMessageReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// The request type comes from Common.Shared and the reply is Empty.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> TriggerContentCardRetrieval(global::BrabeZa.Common.Shared.TriggerContentCardRetrievalRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Like the neighbouring tracking call, takes a Common.Shared request and answers Empty.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeCustomEvent(global::BrabeZa.Common.Shared.TrackBrazeCustomEventRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Common.Shared request and Empty reply, so a failure surfaces only as the RPC status.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> TrackBrazeImpression(global::BrabeZa.Common.Shared.TrackBrazeImpressionRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers UpdatesAvailableReply, the same type that UpdatesAvailableStream
      /// writes.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> SearchForUpdates(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Empty in and Empty out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> PerformForegroundUpdate(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams UpdatesAvailableReply messages for an Empty request.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task UpdatesAvailableStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.UpdatesAvailableReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SetAppWindowToUsedStateRequest in, SetAppWindowToUsedStateReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateReply> SetAppWindowToUsedState(global::BrabeZa.AppService.Grpc.SetAppWindowToUsedStateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Paired by name with SetAppWindowToUsedState, but answers Empty rather than a reply
      /// message.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> ReleaseAppWindowFromUsedState(global::BrabeZa.AppService.Grpc.ReleaseAppWindowFromUsedStateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers GetAllDipInformationReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetAllDipInformationReply> GetAllDipInformation(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unlike GetDipLocations, takes a request message, GetSupportedDipLocationsRequest.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply> GetSupportedDipLocations(global::BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: SetUpDipLocationRequest in, SetUpDipLocationReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.SetUpDipLocationReply> SetUpDipLocation(global::BrabeZa.AppService.Grpc.SetUpDipLocationRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary: UnlockDipRequest in, UnlockDipReply out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.UnlockDipReply> UnlockDip(global::BrabeZa.AppService.Grpc.UnlockDipRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Empty in and Empty out.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> ResetDipMock(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Takes Empty and answers RefreshDipSubscriptionsReply.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.AppService.Grpc.RefreshDipSubscriptionsReply> RefreshDipSubscriptions(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Streams GetDedicatedIpStatusStreamReply for an Empty request; none of the unary calls here
      /// returns that type.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetDedicatedIpStatusStream(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::IServerStreamWriter<global::BrabeZa.AppService.Grpc.GetDedicatedIpStatusStreamReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }
  }
}
#endregion
