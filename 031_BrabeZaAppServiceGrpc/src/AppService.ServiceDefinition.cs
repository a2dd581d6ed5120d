#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace BrabeZa.AppService.Grpc {
  /// <summary>
  /// The app service.
  /// </summary>
  public static partial class AppService
  {
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, global::Grpc.Core.SerializationContext context)
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    static T __Helper_DeserializeMessage<T>(global::Grpc.Core.DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::ServiceDescriptor Descriptor {
      get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static global::Grpc.Core.ServerServiceDefinition BindService(AppServiceBase serviceImpl)
    {
      return global::Grpc.Core.ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_SwitchApiHost, serviceImpl.SwitchApiHost)
          .AddMethod(__Method_GetCurrentApiEndpoint, serviceImpl.GetCurrentApiEndpoint)
          .AddMethod(__Method_GetAllFeatureFlags, serviceImpl.GetAllFeatureFlags)
          .AddMethod(__Method_GetAllFeatures, serviceImpl.GetAllFeatures)
          .AddMethod(__Method_GetStringFeatureValue, serviceImpl.GetStringFeatureValue)
          .AddMethod(__Method_OverrideFeatures, serviceImpl.OverrideFeatures)
          .AddMethod(__Method_GetVpnRoot, serviceImpl.GetVpnRoot)
          .AddMethod(__Method_GetVpnRootUpdateStream, serviceImpl.GetVpnRootUpdateStream)
          .AddMethod(__Method_GetConnectionState, serviceImpl.GetConnectionState)
          .AddMethod(__Method_GetConnectionStateStream, serviceImpl.GetConnectionStateStream)
          .AddMethod(__Method_GetCurrentLocation, serviceImpl.GetCurrentLocation)
          .AddMethod(__Method_GetCurrentLocationStream, serviceImpl.GetCurrentLocationStream)
          .AddMethod(__Method_SetCurrentLocation, serviceImpl.SetCurrentLocation)
          .AddMethod(__Method_GetRecentLocations, serviceImpl.GetRecentLocations)
          .AddMethod(__Method_GetRecentLocationsStream, serviceImpl.GetRecentLocationsStream)
          .AddMethod(__Method_GetFavoriteLocations, serviceImpl.GetFavoriteLocations)
          .AddMethod(__Method_GetFavoriteLocationsStream, serviceImpl.GetFavoriteLocationsStream)
          .AddMethod(__Method_GetSmartLocation, serviceImpl.GetSmartLocation)
          .AddMethod(__Method_GetSmartLocationStream, serviceImpl.GetSmartLocationStream)
          .AddMethod(__Method_SetFavoriteLocation, serviceImpl.SetFavoriteLocation)
          .AddMethod(__Method_GetDipLocations, serviceImpl.GetDipLocations)
          .AddMethod(__Method_GetActivationState, serviceImpl.GetActivationState)
          .AddMethod(__Method_GetActivationStateStream, serviceImpl.GetActivationStateStream)
          .AddMethod(__Method_ActivateWithCode, serviceImpl.ActivateWithCode)
          .AddMethod(__Method_ActivateWithToken, serviceImpl.ActivateWithToken)
          .AddMethod(__Method_ActivateWithOemFreeTrial, serviceImpl.ActivateWithOemFreeTrial)
          .AddMethod(__Method_SignOut, serviceImpl.SignOut)
          .AddMethod(__Method_GetSubscription, serviceImpl.GetSubscription)
          .AddMethod(__Method_GetSubscriptionStream, serviceImpl.GetSubscriptionStream)
          .AddMethod(__Method_Connect, serviceImpl.Connect)
          .AddMethod(__Method_RetryConnect, serviceImpl.RetryConnect)
          .AddMethod(__Method_Disconnect, serviceImpl.Disconnect)
          .AddMethod(__Method_GenerateError, serviceImpl.GenerateError)
          .AddMethod(__Method_Ping, serviceImpl.Ping)
          .AddMethod(__Method_Pings, serviceImpl.Pings)
          .AddMethod(__Method_GetDiagnostics, serviceImpl.GetDiagnostics)
          .AddMethod(__Method_GetDiagnosticsStream, serviceImpl.GetDiagnosticsStream)
          .AddMethod(__Method_SendDiagnostics, serviceImpl.SendDiagnostics)
          .AddMethod(__Method_GetLatestVersionStream, serviceImpl.GetLatestVersionStream)
          .AddMethod(__Method_GetLatestVersion, serviceImpl.GetLatestVersion)
          .AddMethod(__Method_SendSetupDevicesEmail, serviceImpl.SendSetupDevicesEmail)
          .AddMethod(__Method_SendWebSignInEmail, serviceImpl.SendWebSignInEmail)
          .AddMethod(__Method_SignInWithWebToken, serviceImpl.SignInWithWebToken)
          .AddMethod(__Method_RequestMfaCode, serviceImpl.RequestMfaCode)
          .AddMethod(__Method_ValidateMfaCode, serviceImpl.ValidateMfaCode)
          .AddMethod(__Method_GetParameters, serviceImpl.GetParameters)
          .AddMethod(__Method_GetParametersStream, serviceImpl.GetParametersStream)
          .AddMethod(__Method_SetParameters, serviceImpl.SetParameters)
          .AddMethod(__Method_SubmitSupportTicket, serviceImpl.SubmitSupportTicket)
          .AddMethod(__Method_GetInAppMessages, serviceImpl.GetInAppMessages)
          .AddMethod(__Method_GetInAppMessagesStream, serviceImpl.GetInAppMessagesStream)
          .AddMethod(__Method_GetInternetReachabilityUpdateStream, serviceImpl.GetInternetReachabilityUpdateStream)
          .AddMethod(__Method_GetApiAccessToken, serviceImpl.GetApiAccessToken)
          .AddMethod(__Method_FetchApiAccessToken, serviceImpl.FetchApiAccessToken)
          .AddMethod(__Method_ClearActivationError, serviceImpl.ClearActivationError)
          .AddMethod(__Method_GetServicesStatus, serviceImpl.GetServicesStatus)
          .AddMethod(__Method_GetServicesStatusStream, serviceImpl.GetServicesStatusStream)
          .AddMethod(__Method_CrashNative, serviceImpl.CrashNative)
          .AddMethod(__Method_FetchConnStatus, serviceImpl.FetchConnStatus)
          .AddMethod(__Method_GetFeaturesStream, serviceImpl.GetFeaturesStream)
          .AddMethod(__Method_GetNativeNotificationsStream, serviceImpl.GetNativeNotificationsStream)
          .AddMethod(__Method_GetBrazeInAppMessageStream, serviceImpl.GetBrazeInAppMessageStream)
          .AddMethod(__Method_TriggerContentCardRetrieval, serviceImpl.TriggerContentCardRetrieval)
          .AddMethod(__Method_TrackBrazeCustomEvent, serviceImpl.TrackBrazeCustomEvent)
          .AddMethod(__Method_TrackBrazeImpression, serviceImpl.TrackBrazeImpression)
          .AddMethod(__Method_SearchForUpdates, serviceImpl.SearchForUpdates)
          .AddMethod(__Method_PerformForegroundUpdate, serviceImpl.PerformForegroundUpdate)
          .AddMethod(__Method_UpdatesAvailableStream, serviceImpl.UpdatesAvailableStream)
          .AddMethod(__Method_SetAppWindowToUsedState, serviceImpl.SetAppWindowToUsedState)
          .AddMethod(__Method_ReleaseAppWindowFromUsedState, serviceImpl.ReleaseAppWindowFromUsedState)
          .AddMethod(__Method_GetAllDipInformation, serviceImpl.GetAllDipInformation)
          .AddMethod(__Method_GetSupportedDipLocations, serviceImpl.GetSupportedDipLocations)
          .AddMethod(__Method_SetUpDipLocation, serviceImpl.SetUpDipLocation)
          .AddMethod(__Method_UnlockDip, serviceImpl.UnlockDip)
          .AddMethod(__Method_ResetDipMock, serviceImpl.ResetDipMock)
          .AddMethod(__Method_RefreshDipSubscriptions, serviceImpl.RefreshDipSubscriptions)
          .AddMethod(__Method_GetDedicatedIpStatusStream, serviceImpl.GetDedicatedIpStatusStream).Build();
    }
  }
}
#endregion
