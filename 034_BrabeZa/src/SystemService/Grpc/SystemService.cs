#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace BrabeZa.SystemService.Grpc {
  /// <summary>
  /// System Service to get reachability and change in network state
  /// </summary>
  public static partial class SystemService
  {
    static readonly string __ServiceName = "BrabeZa.SystemService.Grpc.SystemService";

    static readonly grpc::Marshaller<global::Google.Protobuf.WellKnownTypes.Empty> __Marshaller_google_protobuf_Empty = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Google.Protobuf.WellKnownTypes.Empty.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GenerateErrorReply> __Marshaller_BrabeZa_SystemService_Grpc_GenerateErrorReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GenerateErrorReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.SystemPingRequest> __Marshaller_BrabeZa_SystemService_Grpc_SystemPingRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.SystemPingRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.SystemPingReply> __Marshaller_BrabeZa_SystemService_Grpc_SystemPingReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.SystemPingReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest> __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest> __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GatewayResult> __Marshaller_BrabeZa_SystemService_Grpc_GatewayResult = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GatewayResult.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.RouteRequest> __Marshaller_BrabeZa_SystemService_Grpc_RouteRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.RouteRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.RouteResult> __Marshaller_BrabeZa_SystemService_Grpc_RouteResult = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.RouteResult.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.NewFilterResult> __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.NewFilterResult.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowTunnelRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowTunnelRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowTunnelRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowSubnetRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowSubnetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowSubnetRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificIpRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest> __Marshaller_BrabeZa_SystemService_Grpc_AllowXvDnsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse> __Marshaller_BrabeZa_SystemService_Grpc_AllowXvDnsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.FilterActionResult> __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.FilterActionResult.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.RemoveFilterRequest> __Marshaller_BrabeZa_SystemService_Grpc_RemoveFilterRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.RemoveFilterRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest> __Marshaller_BrabeZa_SystemService_Grpc_RemoveFiltersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest> __Marshaller_BrabeZa_SystemService_Grpc_SetSoldavelEnabledRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply> __Marshaller_BrabeZa_SystemService_Grpc_SetSoldavelEnabledReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest> __Marshaller_BrabeZa_SystemService_Grpc_GetEncryptionKeyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply> __Marshaller_BrabeZa_SystemService_Grpc_GetEncryptionKeyReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.ConnectionStateRequest> __Marshaller_BrabeZa_SystemService_Grpc_ConnectionStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.ConnectionStateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.SetConnectionStateResult> __Marshaller_BrabeZa_SystemService_Grpc_SetConnectionStateResult = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.SetConnectionStateResult.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.PerformUpdateRequest> __Marshaller_BrabeZa_SystemService_Grpc_PerformUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.PerformUpdateRequest.Parser));
    static readonly grpc::Marshaller<global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply> __Marshaller_BrabeZa_SystemService_Grpc_GetInterferingFilterLogsReply = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply.Parser));

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GenerateErrorReply> __Method_GenerateError = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GenerateErrorReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenerateError",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_GenerateErrorReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply> __Method_Ping = new grpc::Method<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Ping",
        __Marshaller_BrabeZa_SystemService_Grpc_SystemPingRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_SystemPingReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply> __Method_Pings = new grpc::Method<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "Pings",
        __Marshaller_BrabeZa_SystemService_Grpc_SystemPingRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_SystemPingReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> __Method_GetInternetReachability = new grpc::Method<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetInternetReachability",
        __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> __Method_GetInternetReachabilityUpdateStream = new grpc::Method<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetInternetReachabilityUpdateStream",
        __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_GetInternetReachabilityReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> __Method_GetCurrentNetwork = new grpc::Method<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCurrentNetwork",
        __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> __Method_GetNetworkChangeUpdateStream = new grpc::Method<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetNetworkChangeUpdateStream",
        __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_GetNetworkChangeUpdateReply);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GatewayResult> __Method_GetDefaultGatewayIP = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GatewayResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDefaultGatewayIP",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_GatewayResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult> __Method_AddRoute = new grpc::Method<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddRoute",
        __Marshaller_BrabeZa_SystemService_Grpc_RouteRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_RouteResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult> __Method_DeleteRoute = new grpc::Method<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteRoute",
        __Marshaller_BrabeZa_SystemService_Grpc_RouteRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_RouteResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_BlockAll = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BlockAll",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowTunnelRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowTunnel = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowTunnelRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowTunnel",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowTunnelRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowLoopback = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowLoopback",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowOutboundDhcp = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowOutboundDhcp",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSubnetRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowSubnet = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSubnetRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowSubnet",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowSubnetRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_AllowSpecificIp = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowSpecificIp",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowSpecificIpRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult> __Method_BlockAllDns = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BlockAllDns",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_NewFilterResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest, global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse> __Method_AllowXvDns = new grpc::Method<global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest, global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AllowXvDns",
        __Marshaller_BrabeZa_SystemService_Grpc_AllowXvDnsRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_AllowXvDnsResponse);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult> __Method_BlockXvDns = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BlockXvDns",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.RemoveFilterRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult> __Method_RemoveFilter = new grpc::Method<global::BrabeZa.SystemService.Grpc.RemoveFilterRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveFilter",
        __Marshaller_BrabeZa_SystemService_Grpc_RemoveFilterRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult> __Method_RemoveFilters = new grpc::Method<global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveFilters",
        __Marshaller_BrabeZa_SystemService_Grpc_RemoveFiltersRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult> __Method_RemoveAllFilters = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveAllFilters",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult> __Method_PkfRemoveAllFilters = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PkfRemoveAllFilters",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_FilterActionResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest, global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply> __Method_SetSoldavelEnabled = new grpc::Method<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest, global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetSoldavelEnabled",
        __Marshaller_BrabeZa_SystemService_Grpc_SetSoldavelEnabledRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_SetSoldavelEnabledReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest, global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply> __Method_GetEncryptionKey = new grpc::Method<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest, global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetEncryptionKey",
        __Marshaller_BrabeZa_SystemService_Grpc_GetEncryptionKeyRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_GetEncryptionKeyReply);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.ConnectionStateRequest, global::BrabeZa.SystemService.Grpc.SetConnectionStateResult> __Method_SetConnectionState = new grpc::Method<global::BrabeZa.SystemService.Grpc.ConnectionStateRequest, global::BrabeZa.SystemService.Grpc.SetConnectionStateResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetConnectionState",
        __Marshaller_BrabeZa_SystemService_Grpc_ConnectionStateRequest,
        __Marshaller_BrabeZa_SystemService_Grpc_SetConnectionStateResult);

    static readonly grpc::Method<global::BrabeZa.SystemService.Grpc.PerformUpdateRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_PerformUpdate = new grpc::Method<global::BrabeZa.SystemService.Grpc.PerformUpdateRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PerformUpdate",
        __Marshaller_BrabeZa_SystemService_Grpc_PerformUpdateRequest,
        __Marshaller_google_protobuf_Empty);

    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply> __Method_GetInterferingFilterLogs = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetInterferingFilterLogs",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_BrabeZa_SystemService_Grpc_GetInterferingFilterLogsReply);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::BrabeZa.SystemService.Grpc.SystemServiceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of SystemService</summary>
    [grpc::BindServiceMethod(typeof(SystemService), "BindService")]
    public abstract partial class SystemServiceBase
    {
      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GenerateErrorReply> GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.SystemPingReply> Ping(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task Pings(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::IServerStreamWriter<global::BrabeZa.SystemService.Grpc.SystemPingReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> GetInternetReachability(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetInternetReachabilityUpdateStream(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::IServerStreamWriter<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> GetCurrentNetwork(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetNetworkChangeUpdateStream(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::IServerStreamWriter<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> responseStream, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GatewayResult> GetDefaultGatewayIP(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.RouteResult> AddRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.RouteResult> DeleteRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowTunnel(global::BrabeZa.SystemService.Grpc.AllowTunnelRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowLoopback(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowOutboundDhcp(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSubnet(global::BrabeZa.SystemService.Grpc.AllowSubnetRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificIp(global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAllDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse> AllowXvDns(global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.FilterActionResult> BlockXvDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFilter(global::BrabeZa.SystemService.Grpc.RemoveFilterRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFilters(global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.FilterActionResult> PkfRemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply> SetSoldavelEnabled(global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply> GetEncryptionKey(global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.SetConnectionStateResult> SetConnectionState(global::BrabeZa.SystemService.Grpc.ConnectionStateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> PerformUpdate(global::BrabeZa.SystemService.Grpc.PerformUpdateRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply> GetInterferingFilterLogs(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for SystemService</summary>
    public partial class SystemServiceClient : grpc::ClientBase<SystemServiceClient>
    {
      /// <summary>Creates a new client for SystemService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public SystemServiceClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for SystemService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public SystemServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected SystemServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected SystemServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      public virtual global::BrabeZa.SystemService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateError(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GenerateErrorReply GenerateError(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GenerateError, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateErrorAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GenerateErrorReply> GenerateErrorAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GenerateError, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.SystemPingReply Ping(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Ping(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.SystemPingReply Ping(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Ping, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SystemPingReply> PingAsync(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PingAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SystemPingReply> PingAsync(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Ping, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.SystemPingReply> Pings(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Pings(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.SystemPingReply> Pings(global::BrabeZa.SystemService.Grpc.SystemPingRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_Pings, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply GetInternetReachability(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetInternetReachability(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply GetInternetReachability(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetInternetReachability, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> GetInternetReachabilityAsync(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetInternetReachabilityAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> GetInternetReachabilityAsync(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetInternetReachability, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> GetInternetReachabilityUpdateStream(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetInternetReachabilityUpdateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply> GetInternetReachabilityUpdateStream(global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_GetInternetReachabilityUpdateStream, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply GetCurrentNetwork(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCurrentNetwork(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply GetCurrentNetwork(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetCurrentNetwork, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> GetCurrentNetworkAsync(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetCurrentNetworkAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> GetCurrentNetworkAsync(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetCurrentNetwork, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> GetNetworkChangeUpdateStream(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetNetworkChangeUpdateStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply> GetNetworkChangeUpdateStream(global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncServerStreamingCall(__Method_GetNetworkChangeUpdateStream, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.GatewayResult GetDefaultGatewayIP(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDefaultGatewayIP(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GatewayResult GetDefaultGatewayIP(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetDefaultGatewayIP, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GatewayResult> GetDefaultGatewayIPAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDefaultGatewayIPAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GatewayResult> GetDefaultGatewayIPAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDefaultGatewayIP, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.RouteResult AddRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddRoute(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.RouteResult AddRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AddRoute, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.RouteResult> AddRouteAsync(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddRouteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.RouteResult> AddRouteAsync(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AddRoute, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.RouteResult DeleteRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DeleteRoute(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.RouteResult DeleteRoute(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_DeleteRoute, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.RouteResult> DeleteRouteAsync(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DeleteRouteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.RouteResult> DeleteRouteAsync(global::BrabeZa.SystemService.Grpc.RouteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_DeleteRoute, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockAll(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockAll(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_BlockAll, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAllAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockAllAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAllAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BlockAll, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowTunnel(global::BrabeZa.SystemService.Grpc.AllowTunnelRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowTunnel(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowTunnel(global::BrabeZa.SystemService.Grpc.AllowTunnelRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowTunnel, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowTunnelAsync(global::BrabeZa.SystemService.Grpc.AllowTunnelRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowTunnelAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowTunnelAsync(global::BrabeZa.SystemService.Grpc.AllowTunnelRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowTunnel, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowLoopback(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowLoopback(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowLoopback(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowLoopback, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowLoopbackAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowLoopbackAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowLoopbackAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowLoopback, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowOutboundDhcp(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowOutboundDhcp(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowOutboundDhcp(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowOutboundDhcp, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowOutboundDhcpAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowOutboundDhcpAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowOutboundDhcpAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowOutboundDhcp, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSubnet(global::BrabeZa.SystemService.Grpc.AllowSubnetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSubnet(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSubnet(global::BrabeZa.SystemService.Grpc.AllowSubnetRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowSubnet, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSubnetAsync(global::BrabeZa.SystemService.Grpc.AllowSubnetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSubnetAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSubnetAsync(global::BrabeZa.SystemService.Grpc.AllowSubnetRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowSubnet, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificIp(global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificIp(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult AllowSpecificIp(global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowSpecificIp, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificIpAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowSpecificIpAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> AllowSpecificIpAsync(global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowSpecificIp, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockAllDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockAllDns(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.NewFilterResult BlockAllDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_BlockAllDns, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAllDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockAllDnsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.NewFilterResult> BlockAllDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BlockAllDns, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse AllowXvDns(global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowXvDns(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse AllowXvDns(global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_AllowXvDns, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse> AllowXvDnsAsync(global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AllowXvDnsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse> AllowXvDnsAsync(global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_AllowXvDns, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult BlockXvDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockXvDns(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult BlockXvDns(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_BlockXvDns, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> BlockXvDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BlockXvDnsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> BlockXvDnsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BlockXvDns, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveFilter(global::BrabeZa.SystemService.Grpc.RemoveFilterRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFilter(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveFilter(global::BrabeZa.SystemService.Grpc.RemoveFilterRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RemoveFilter, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFilterAsync(global::BrabeZa.SystemService.Grpc.RemoveFilterRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFilterAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFilterAsync(global::BrabeZa.SystemService.Grpc.RemoveFilterRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RemoveFilter, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveFilters(global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFilters(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveFilters(global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RemoveFilters, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFiltersAsync(global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFiltersAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveFiltersAsync(global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RemoveFilters, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveAllFilters(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult RemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RemoveAllFilters, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveAllFiltersAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveAllFiltersAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> RemoveAllFiltersAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RemoveAllFilters, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult PkfRemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PkfRemoveAllFilters(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.FilterActionResult PkfRemoveAllFilters(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_PkfRemoveAllFilters, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> PkfRemoveAllFiltersAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PkfRemoveAllFiltersAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.FilterActionResult> PkfRemoveAllFiltersAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_PkfRemoveAllFilters, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply SetSoldavelEnabled(global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetSoldavelEnabled(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply SetSoldavelEnabled(global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SetSoldavelEnabled, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply> SetSoldavelEnabledAsync(global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetSoldavelEnabledAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply> SetSoldavelEnabledAsync(global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SetSoldavelEnabled, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply GetEncryptionKey(global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetEncryptionKey(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply GetEncryptionKey(global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetEncryptionKey, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply> GetEncryptionKeyAsync(global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetEncryptionKeyAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply> GetEncryptionKeyAsync(global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetEncryptionKey, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.SetConnectionStateResult SetConnectionState(global::BrabeZa.SystemService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetConnectionState(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.SetConnectionStateResult SetConnectionState(global::BrabeZa.SystemService.Grpc.ConnectionStateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SetConnectionState, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SetConnectionStateResult> SetConnectionStateAsync(global::BrabeZa.SystemService.Grpc.ConnectionStateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SetConnectionStateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.SetConnectionStateResult> SetConnectionStateAsync(global::BrabeZa.SystemService.Grpc.ConnectionStateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SetConnectionState, null, options, request);
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty PerformUpdate(global::BrabeZa.SystemService.Grpc.PerformUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PerformUpdate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty PerformUpdate(global::BrabeZa.SystemService.Grpc.PerformUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_PerformUpdate, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> PerformUpdateAsync(global::BrabeZa.SystemService.Grpc.PerformUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return PerformUpdateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> PerformUpdateAsync(global::BrabeZa.SystemService.Grpc.PerformUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_PerformUpdate, null, options, request);
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply GetInterferingFilterLogs(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetInterferingFilterLogs(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply GetInterferingFilterLogs(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetInterferingFilterLogs, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply> GetInterferingFilterLogsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetInterferingFilterLogsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply> GetInterferingFilterLogsAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetInterferingFilterLogs, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override SystemServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        return new SystemServiceClient(configuration);
      }
    }

    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GRPC_DISABLE_PROTOBUF_BUFFER_SERIALIZATION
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

    static class __Helper_MessageCache<T>
    {
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_PROTOBUF_BUFFER_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(SystemServiceBase serviceImpl)
    {
      return __Helper_AddUnionMethods(grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GenerateError, serviceImpl.GenerateError)
          .AddMethod(__Method_Ping, serviceImpl.Ping)
          .AddMethod(__Method_Pings, serviceImpl.Pings)
          .AddMethod(__Method_GetInternetReachability, serviceImpl.GetInternetReachability)
          .AddMethod(__Method_GetInternetReachabilityUpdateStream, serviceImpl.GetInternetReachabilityUpdateStream)
          .AddMethod(__Method_GetCurrentNetwork, serviceImpl.GetCurrentNetwork)
          .AddMethod(__Method_GetNetworkChangeUpdateStream, serviceImpl.GetNetworkChangeUpdateStream)
          .AddMethod(__Method_GetDefaultGatewayIP, serviceImpl.GetDefaultGatewayIP)
          .AddMethod(__Method_AddRoute, serviceImpl.AddRoute)
          .AddMethod(__Method_DeleteRoute, serviceImpl.DeleteRoute)
          .AddMethod(__Method_BlockAll, serviceImpl.BlockAll)
          .AddMethod(__Method_AllowTunnel, serviceImpl.AllowTunnel)
          .AddMethod(__Method_AllowLoopback, serviceImpl.AllowLoopback)
          .AddMethod(__Method_AllowOutboundDhcp, serviceImpl.AllowOutboundDhcp)
          .AddMethod(__Method_AllowSubnet, serviceImpl.AllowSubnet)
          .AddMethod(__Method_AllowSpecificIp, serviceImpl.AllowSpecificIp)
          .AddMethod(__Method_BlockAllDns, serviceImpl.BlockAllDns)
          .AddMethod(__Method_AllowXvDns, serviceImpl.AllowXvDns)
          .AddMethod(__Method_BlockXvDns, serviceImpl.BlockXvDns)
          .AddMethod(__Method_RemoveFilter, serviceImpl.RemoveFilter)
          .AddMethod(__Method_RemoveFilters, serviceImpl.RemoveFilters)
          .AddMethod(__Method_RemoveAllFilters, serviceImpl.RemoveAllFilters)
          .AddMethod(__Method_PkfRemoveAllFilters, serviceImpl.PkfRemoveAllFilters)
          .AddMethod(__Method_SetSoldavelEnabled, serviceImpl.SetSoldavelEnabled)
          .AddMethod(__Method_GetEncryptionKey, serviceImpl.GetEncryptionKey)
          .AddMethod(__Method_SetConnectionState, serviceImpl.SetConnectionState)
          .AddMethod(__Method_PerformUpdate, serviceImpl.PerformUpdate)
          .AddMethod(__Method_GetInterferingFilterLogs, serviceImpl.GetInterferingFilterLogs), serviceImpl).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.
    /// Note: this method is part of an experimental API that can change or be removed without any prior notice.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static void BindService(grpc::ServiceBinderBase serviceBinder, SystemServiceBase serviceImpl)
    {
      serviceBinder.AddMethod(__Method_GenerateError, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GenerateErrorReply>(serviceImpl.GenerateError));
      serviceBinder.AddMethod(__Method_Ping, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply>(serviceImpl.Ping));
      serviceBinder.AddMethod(__Method_Pings, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.SystemService.Grpc.SystemPingRequest, global::BrabeZa.SystemService.Grpc.SystemPingReply>(serviceImpl.Pings));
      serviceBinder.AddMethod(__Method_GetInternetReachability, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply>(serviceImpl.GetInternetReachability));
      serviceBinder.AddMethod(__Method_GetInternetReachabilityUpdateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.SystemService.Grpc.GetInternetReachabilityRequest, global::BrabeZa.SystemService.Grpc.GetInternetReachabilityReply>(serviceImpl.GetInternetReachabilityUpdateStream));
      serviceBinder.AddMethod(__Method_GetCurrentNetwork, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply>(serviceImpl.GetCurrentNetwork));
      serviceBinder.AddMethod(__Method_GetNetworkChangeUpdateStream, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateRequest, global::BrabeZa.SystemService.Grpc.GetNetworkChangeUpdateReply>(serviceImpl.GetNetworkChangeUpdateStream));
      serviceBinder.AddMethod(__Method_GetDefaultGatewayIP, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GatewayResult>(serviceImpl.GetDefaultGatewayIP));
      serviceBinder.AddMethod(__Method_AddRoute, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult>(serviceImpl.AddRoute));
      serviceBinder.AddMethod(__Method_DeleteRoute, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.RouteRequest, global::BrabeZa.SystemService.Grpc.RouteResult>(serviceImpl.DeleteRoute));
      serviceBinder.AddMethod(__Method_BlockAll, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.BlockAll));
      serviceBinder.AddMethod(__Method_AllowTunnel, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowTunnelRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowTunnel));
      serviceBinder.AddMethod(__Method_AllowLoopback, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowLoopback));
      serviceBinder.AddMethod(__Method_AllowOutboundDhcp, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowOutboundDhcp));
      serviceBinder.AddMethod(__Method_AllowSubnet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowSubnetRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowSubnet));
      serviceBinder.AddMethod(__Method_AllowSpecificIp, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowSpecificIpRequest, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.AllowSpecificIp));
      serviceBinder.AddMethod(__Method_BlockAllDns, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.NewFilterResult>(serviceImpl.BlockAllDns));
      serviceBinder.AddMethod(__Method_AllowXvDns, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.AllowXvDnsRequest, global::BrabeZa.SystemService.Grpc.AllowXvDnsResponse>(serviceImpl.AllowXvDns));
      serviceBinder.AddMethod(__Method_BlockXvDns, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(serviceImpl.BlockXvDns));
      serviceBinder.AddMethod(__Method_RemoveFilter, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.RemoveFilterRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult>(serviceImpl.RemoveFilter));
      serviceBinder.AddMethod(__Method_RemoveFilters, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.RemoveFiltersRequest, global::BrabeZa.SystemService.Grpc.FilterActionResult>(serviceImpl.RemoveFilters));
      serviceBinder.AddMethod(__Method_RemoveAllFilters, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(serviceImpl.RemoveAllFilters));
      serviceBinder.AddMethod(__Method_PkfRemoveAllFilters, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.FilterActionResult>(serviceImpl.PkfRemoveAllFilters));
      serviceBinder.AddMethod(__Method_SetSoldavelEnabled, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledRequest, global::BrabeZa.SystemService.Grpc.SetSoldavelEnabledReply>(serviceImpl.SetSoldavelEnabled));
      serviceBinder.AddMethod(__Method_GetEncryptionKey, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.GetEncryptionKeyRequest, global::BrabeZa.SystemService.Grpc.GetEncryptionKeyReply>(serviceImpl.GetEncryptionKey));
      serviceBinder.AddMethod(__Method_SetConnectionState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.ConnectionStateRequest, global::BrabeZa.SystemService.Grpc.SetConnectionStateResult>(serviceImpl.SetConnectionState));
      serviceBinder.AddMethod(__Method_PerformUpdate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::BrabeZa.SystemService.Grpc.PerformUpdateRequest, global::Google.Protobuf.WellKnownTypes.Empty>(serviceImpl.PerformUpdate));
      serviceBinder.AddMethod(__Method_GetInterferingFilterLogs, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Google.Protobuf.WellKnownTypes.Empty, global::BrabeZa.SystemService.Grpc.GetInterferingFilterLogsReply>(serviceImpl.GetInterferingFilterLogs));
      __Helper_BindUnionMethods(serviceBinder, serviceImpl);
    }

  }
}
#endregion
